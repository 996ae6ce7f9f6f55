<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="../../Blog/Admin/control/extensionLink.ascx.cs" Inherits="WELLEVAN.Blog.Admin.control.extensionLink" %>
<h3>扩展链接</h3>
<table>
<tr><th>选择</th><th>名称</th><th>地址</th><th>扩展</th><th>排序</th></tr>
<asp:Repeater ID="Repeater1" runat="server">
<ItemTemplate>
<tr><td><input type="checkbox" class="el_select" value="<%# Eval("LinkID") %>" /><input type="hidden" class="el_id" value="<%# Eval("LinkID") %>" /></td>
<td><input type="text" class="el_name" value="<%# Server.HtmlEncode(Convert.ToString(Eval("LinkName"))) %>" /></td>
<td><input type="text" class="el_url" value="<%# Server.HtmlEncode(Convert.ToString(Eval("LinkURL"))) %>" /></td>
<td><input type="text" class="el_ext" value="<%# Server.HtmlEncode(Convert.ToString(Eval("Extensions"))) %>" /></td>
<td><input type="text" class="el_order" size="4" value="<%# Eval("Order") %>" /></td></tr>
</ItemTemplate>
</asp:Repeater>
<tr><td>新增</td><td><input type="text" id="new_el_name" /></td><td><input type="text" id="new_el_url" /></td>
<td><input type="text" id="new_el_ext" /></td><td><input type="text" id="new_el_order" size="4" /></td></tr>
</table>
<p><input type="button" value="保存" onclick="return AdminForm.save('saveExtensionLink', ['el_id', 'el_name', 'el_url', 'el_ext', 'el_order'], ['new_el_name', 'new_el_url', 'new_el_ext', 'new_el_order'], 'extensionLink')" />
<input type="button" value="删除选中" onclick="return AdminForm.remove('deleteExtensionLink', 'el_select', 'extensionLink')" /></p>
