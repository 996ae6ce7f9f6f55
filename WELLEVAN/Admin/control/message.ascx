<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="message.ascx.cs" Inherits="WELLEVAN.Admin.control.message" %>
<h3>后台管理</h3>
<p>欢迎使用 WELLEVAN 博客后台管理，请从上方菜单选择要管理的项目。</p>
