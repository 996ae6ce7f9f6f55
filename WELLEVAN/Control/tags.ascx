<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Tags.ascx.cs" Inherits="WELLEVAN.Control.Tags" %>
<h4>标签</h4>
<div class="tag-cloud">
<% var tags = WELLEVAN.Data.Business.TagData.GetTag();
   if (tags != null) foreach (var tag in tags.Values) { %>
<a href="#" style="font-size:<%= 12 + 12 * tag.Count / Math.Max(1, tags.MaxItem) %>px" onclick="return WELLEVANPage.ArticleCall('1','tag','<%= HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(tag.Name)) %>')"><%= HttpUtility.HtmlEncode(tag.Name) %></a>(<%= tag.Count %>)
<% } %>
</div>
