<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="guestbook.ascx.cs" Inherits="WELLEVAN.Control.guestbook" %>
<%@ Register Src="~/Control/commentForm.ascx" TagName="commentForm" TagPrefix="uc" %>
<h4>留言板</h4>
<webdiyer:AspNetPager ID="AspNetPager1" runat="server" CssClass="pager" EnableUrlRewriting="true" UrlRewritePattern="javascript:WELLEVANPage.ListCall('guestbooklist','{0}')" OnPageChanged="AspNetPager1_PageChanged" />
<asp:Repeater ID="guestBookList" runat="server">
<ItemTemplate><asp:Literal ID="content" runat="server" /></ItemTemplate>
</asp:Repeater>
<webdiyer:AspNetPager ID="AspNetPager2" runat="server" CssClass="pager" />
<uc:commentForm ID="commentForm1" runat="server" />
