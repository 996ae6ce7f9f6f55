<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="header.ascx.cs" Inherits="WELLEVAN.Control.header" %>
<script runat="server">
    // 标签 <WELLEVAN:Header> 不区分大小写，会与本用户控件类 header 混淆，所以在代码里加入 Header 控件
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        blogHeader.Controls.Add(new WELLEVAN.Control.Header());
    }
</script>
<div id="header">
<asp:PlaceHolder ID="blogHeader" runat="server" />
<div id="menu">
<%= WELLEVAN.SiteConfig.GetLinks("Menu") %>
<asp:Repeater ID="Repeater1" runat="server">
<HeaderTemplate><ul></HeaderTemplate>
<ItemTemplate><li><a href="<%# Eval("LinkURL") %>"><%# Eval("LinkName") %></a></li></ItemTemplate>
<FooterTemplate></ul></FooterTemplate>
</asp:Repeater>
</div>
</div>
