<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="../../Blog/Admin/control/Plugins.ascx.cs" Inherits="WELLEVAN.Blog.Admin.control.Plugins" %>
<h3>插件</h3>
<asp:XmlDataSource ID="XmlDataSource1" runat="server" DataFile="~/App_Data/Extensions.xml" XPath="/*/Plugin" EnableCaching="false" />
<asp:Repeater ID="Repeater1" runat="server">
<ItemTemplate><p><%# XPath("Name") %> | <%# ShowPluginLink(Container.DataItem) %></p></ItemTemplate>
</asp:Repeater>
