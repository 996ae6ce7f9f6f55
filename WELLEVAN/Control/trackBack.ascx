<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="trackBack.ascx.cs" Inherits="WELLEVAN.Control.trackBack" %>
<h4>引用</h4>
<webdiyer:AspNetPager ID="AspNetPager1" runat="server" CssClass="pager" EnableUrlRewriting="true" UrlRewritePattern="javascript:WELLEVANPage.ListCall('trackbacklist','{0}')" OnPageChanged="AspNetPager1_PageChanged" />
<asp:Repeater ID="trackbackList" runat="server">
<ItemTemplate><asp:Literal ID="content" runat="server" /></ItemTemplate>
</asp:Repeater>
<webdiyer:AspNetPager ID="AspNetPager2" runat="server" CssClass="pager" />
