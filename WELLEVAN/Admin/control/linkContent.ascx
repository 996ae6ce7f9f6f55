<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="../../Control/linkContent.ascx.cs" Inherits="WELLEVAN.Control.linkContent" %>
<h3>链接</h3>
<p>菜单链接：<br /><textarea id="link_menu" rows="8" cols="80"><%= Server.HtmlEncode(WELLEVAN.SiteConfig.GetLinks("Menu")) %></textarea></p>
<p>友情链接：<br /><textarea id="link_friend" rows="8" cols="80"><%= Server.HtmlEncode(WELLEVAN.SiteConfig.GetLinks("FriendLink")) %></textarea></p>
<p><input type="button" value="保存链接" onclick="return WELLEVANAdmin.Run('updateLink', [document.getElementById('link_menu').value, document.getElementById('link_friend').value], 'linkContent')" /></p>
