<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="comment.ascx.cs" Inherits="WELLEVAN.Control.comment" %>
<h4>评论</h4>
<webdiyer:AspNetPager ID="AspNetPager1" runat="server" CssClass="pager" EnableUrlRewriting="true" UrlRewritePattern="javascript:WELLEVANPage.ListCall('commentlist','{0}')" OnPageChanged="AspNetPager1_PageChanged" />
<asp:Repeater ID="commentList" runat="server">
<ItemTemplate><asp:Literal ID="content" runat="server" /></ItemTemplate>
</asp:Repeater>
<webdiyer:AspNetPager ID="AspNetPager2" runat="server" CssClass="pager" />
