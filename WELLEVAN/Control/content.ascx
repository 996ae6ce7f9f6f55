<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="content.ascx.cs" Inherits="WELLEVAN.Control.content" %>
<WELLEVAN:Announce ID="Announce1" runat="server" />
<div class="view-mode"><asp:Literal ID="viewMode" runat="server" /></div>
<webdiyer:AspNetPager ID="AspNetPager1" runat="server" CssClass="pager" OnPageChanged="AspNetPager1_PageChanged" />
<asp:PlaceHolder ID="normalPanel" runat="server">
<asp:Repeater ID="normalArticleList" runat="server">
<ItemTemplate>
<div class="content">
<div class="content-title"><asp:Literal ID="articleTitle" runat="server" /></div>
<div class="content-label"><asp:Literal ID="articleLabel" runat="server" /></div>
<div class="content-body"><asp:Literal ID="articleContent" runat="server" /></div>
<div class="content-bottom"><asp:Literal ID="articleBottom" runat="server" /></div>
</div>
</ItemTemplate>
</asp:Repeater>
</asp:PlaceHolder>
<asp:PlaceHolder ID="listPanel" runat="server">
<asp:Repeater ID="listArticle" runat="server">
<HeaderTemplate><table class="listbox"><tr><th>标题</th><th>作者</th><th>日期</th><th>评论 | 引用 | 浏览</th></tr></HeaderTemplate>
<ItemTemplate><asp:Literal ID="content" runat="server" /></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</asp:Repeater>
</asp:PlaceHolder>
<webdiyer:AspNetPager ID="AspNetPager2" runat="server" CssClass="pager" />
