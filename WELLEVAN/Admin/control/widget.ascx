<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="../../Blog/Admin/control/widget.ascx.cs" Inherits="WELLEVAN.Blog.Admin.control.widget" %>
<h3>挂件</h3>
<table>
<tr><th>选择</th><th>隐藏</th><th>类型</th><th>标题</th><th>名称</th><th>排序</th></tr>
<asp:Repeater ID="Repeater1" runat="server">
<ItemTemplate>
<tr><td><input type="checkbox" class="w_select" value="<%# Eval("WidgetID") %>" /><input type="hidden" class="w_id" value="<%# Eval("WidgetID") %>" /></td>
<td><input id="hidden" type="checkbox" runat="server" class="w_hidden" /></td>
<td><input type="text" class="w_type" size="4" value="<%# Eval("Type") %>" /></td>
<td><input type="text" class="w_title" value="<%# Server.HtmlEncode(Convert.ToString(Eval("Title"))) %>" /></td>
<td><input type="text" class="w_name" value="<%# Server.HtmlEncode(Convert.ToString(Eval("Name"))) %>" /></td>
<td><input type="text" class="w_order" size="4" value="<%# Eval("Order") %>" /></td></tr>
</ItemTemplate>
</asp:Repeater>
<tr><td>新增</td><td><input type="checkbox" id="new_w_hidden" /></td><td><input type="text" id="new_w_type" size="4" /></td>
<td><input type="text" id="new_w_title" /></td><td><input type="text" id="new_w_name" /></td><td><input type="text" id="new_w_order" size="4" /></td></tr>
</table>
<p><input type="button" value="保存" onclick="return AdminForm.save('saveWidget', ['w_id', 'w_hidden', 'w_type', 'w_title', 'w_name', 'w_order'], ['new_w_hidden', 'new_w_type', 'new_w_title', 'new_w_name', 'new_w_order'], 'widget')" />
<input type="button" value="删除选中" onclick="return AdminForm.remove('deleteWidget', 'w_select', 'widget')" /></p>
