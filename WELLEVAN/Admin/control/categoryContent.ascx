<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="categoryContent.ascx.cs" Inherits="WELLEVAN.Admin.control.categoryContent" %>
<h3>分类管理</h3>
<table>
<tr><th>选择</th><th>名称</th><th>隐藏</th><th>锁定</th><th>排序</th><th>日志数</th></tr>
<asp:Repeater ID="Repeater1" runat="server">
<ItemTemplate>
<tr><td><input type="checkbox" class="cat_select" value="<%# Eval("CategoryID") %>" /><input type="hidden" class="cat_id" value="<%# Eval("CategoryID") %>" /></td>
<td><input type="text" class="cat_name" value="<%# Server.HtmlEncode(Convert.ToString(Eval("Name"))) %>" /></td>
<td><input id="hidden" type="checkbox" runat="server" class="cat_hidden" /></td>
<td><input id="locked" type="checkbox" runat="server" class="cat_locked" /></td>
<td><input type="text" class="cat_order" size="4" value="<%# Eval("Order") %>" /></td>
<td><%# Eval("ArticleCount") %></td></tr>
</ItemTemplate>
</asp:Repeater>
<tr><td>新增</td><td><input type="text" id="new_cat_name" /></td><td><input type="checkbox" id="new_cat_hidden" /></td>
<td><input type="checkbox" id="new_cat_locked" /></td><td><input type="text" id="new_cat_order" size="4" /></td><td></td></tr>
</table>
<p><input type="button" value="保存" onclick="return AdminForm.save('saveCategory', ['cat_id', 'cat_name', 'cat_hidden', 'cat_locked', 'cat_order'], ['new_cat_name', 'new_cat_hidden', 'new_cat_locked', 'new_cat_order'], 'categoryContent')" />
<input type="button" value="删除选中" onclick="return AdminForm.remove('deleteCategory', 'cat_select', 'categoryContent')" />
把选中分类的日志移到 <WELLEVAN:CategoryDropDownList ID="targetCat" runat="server" CssClass="cat_target" />
<input type="button" value="移动" onclick="return AdminForm.move()" /></p>
