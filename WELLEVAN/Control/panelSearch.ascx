<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="panelSearch.ascx.cs" Inherits="WELLEVAN.Control.panelSearch" %>
<div class="panel-content">
<input type="text" id="searchText" size="14" maxlength="50" />
<input type="button" value="搜索" onclick="return WELLEVANPage.ArticleCall('1','q',document.getElementById('searchText').value)" />
</div>
