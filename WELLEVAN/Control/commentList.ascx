<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="commentList.ascx.cs" Inherits="WELLEVAN.Control.commentList" %>
<asp:Repeater ID="comment" runat="server">
<ItemTemplate><div class="comment"><asp:Literal ID="content" runat="server" /></div></ItemTemplate>
</asp:Repeater>
<asp:Literal ID="noComment" runat="server" />
