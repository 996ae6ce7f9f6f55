<%@ Page Language="C#" MasterPageFile="~/Templete.Master" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="WELLEVAN.Login" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<div class="formbox">
<h4>用户登录</h4>
<p>用户名：<input id="username" type="text" runat="server" maxlength="50" /></p>
<p>密　码：<input id="password" type="password" runat="server" maxlength="50" /></p>
<p><input id="agree" type="submit" runat="server" value="登录" />
<asp:Label ID="Label1" runat="server" CssClass="error" /></p>
</div>
</asp:Content>
