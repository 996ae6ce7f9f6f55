<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="message.ascx.cs" Inherits="WELLEVAN.Control.message" %>
<div id="errorbox" runat="server" class="errorbox" visible="false"><asp:Label ID="errorContent" runat="server" /></div>
<div id="messagebox" runat="server" class="messagebox" visible="false">
<meta id="refresh" runat="server" http-equiv="refresh" />
<p><asp:Label ID="successContent" runat="server" /></p>
<p><a id="nextUrl" runat="server" href="/default.aspx">[点击立即返回]</a></p>
</div>
