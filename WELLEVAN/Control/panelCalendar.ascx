<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="panelCalendar.ascx.cs" Inherits="WELLEVAN.Control.panelCalendar" %>
<% DateTime first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1); %>
<div class="panel-content">
<table class="calendar">
<caption><a href="#" onclick="return WELLEVANPage.ArticleCall('1','date','<%= first.ToString("yyyy-MM") %>')"><%= first.ToString("yyyy年MM月") %></a></caption>
<tr><th>日</th><th>一</th><th>二</th><th>三</th><th>四</th><th>五</th><th>六</th></tr>
<tr><% for (int i = 0; i < (int)first.DayOfWeek; i++) { %><td></td><% } %>
<% for (DateTime day = first; day.Month == first.Month; day = day.AddDays(1)) { %><td><a href="#" onclick="return WELLEVANPage.ArticleCall('1','date','<%= day.ToString("yyyy-MM-dd") %>')"><%= day.Day %></a></td><% if (day.DayOfWeek == DayOfWeek.Saturday) { %></tr><tr><% } %><% } %></tr>
</table>
</div>
