<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="announce.ascx.cs" Inherits="WELLEVAN.Admin.control.announce" %>
<h3>公告</h3>
<p><input id="show" type="checkbox" runat="server" />显示公告</p>
<p><textarea id="message" runat="server" rows="8" cols="80"></textarea></p>
<p><input type="button" value="保存公告" onclick="return WELLEVANAdmin.Run('updateAnnounce', [document.getElementById('<%= show.ClientID %>').checked ? '1' : '0', document.getElementById('<%= message.ClientID %>').value], 'announce')" /></p>
