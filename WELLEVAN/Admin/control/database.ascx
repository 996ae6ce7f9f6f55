<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="database.ascx.cs" Inherits="WELLEVAN.Admin.control.database" %>
<h3>数据库管理</h3>
<p>当前数据库大小：<asp:Literal ID="oldDataContent" runat="server" /> 字节</p>
<p><a href="#" onclick="return AdminDataBase.backup()">备份数据库</a> |
<a href="#" onclick="return AdminDataBase.compact()">压缩数据库</a></p>
<h4>备份文件</h4>
<asp:Repeater ID="databaseRP" runat="server">
<ItemTemplate><asp:Literal ID="dataContent" runat="server" /></ItemTemplate>
</asp:Repeater>
