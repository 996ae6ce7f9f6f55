<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="user.ascx.cs" Inherits="WELLEVAN.Control.user" %>
<h4>用户列表</h4>
<webdiyer:AspNetPager ID="AspNetPager1" runat="server" CssClass="pager" EnableUrlRewriting="true" UrlRewritePattern="javascript:WELLEVANPage.ListCall('userlist','{0}')" OnPageChanged="AspNetPager1_PageChanged" />
<asp:Repeater ID="userList" runat="server">
<HeaderTemplate><table class="listbox"><tr><th>用户名</th><th>用户群组</th><th>日志</th><th>评论</th><th>最后访问</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><a href="#" onclick="<%# urlFormats.UserDetail((int)Eval("UserID")) %>"><%# HttpUtility.HtmlEncode((string)Eval("UserName")) %></a></td><td><%# Eval("GroupName") %></td><td><%# Eval("ArticleCount") %></td><td><%# Eval("CommentCount") %></td><td><%# Eval("LastVisit") %></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</asp:Repeater>
<webdiyer:AspNetPager ID="AspNetPager2" runat="server" CssClass="pager" />
