<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="attachments.ascx.cs" Inherits="WELLEVAN.Admin.control.attachments" %>
<h3>附件管理</h3>
<asp:Label ID="Label1" runat="server" />
