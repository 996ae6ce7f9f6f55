<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="smileList.cs" Inherits="NordeVan.Control.smileList" %>
<div class="smile-list">
<asp:Repeater ID="Repeater1" runat="server" OnItemDataBound="Repeater1_ItemDataBound">
<ItemTemplate><a href="#" onclick="document.getElementById('message').value+='<%# HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode((string)Eval("Code"))) %>';return false;"><img src="<%# BlogInfo.SmiliePath.TrimEnd('/') + "/" + Eval("Image") %>" alt="<%# HttpUtility.HtmlAttributeEncode((string)Eval("Code")) %>" /></a><asp:Literal ID="brLiteral" runat="server" /></ItemTemplate>
</asp:Repeater>
</div>
