<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="smile.ascx.cs" Inherits="WELLEVAN.Admin.control.smile" %>
<h3>表情管理</h3>
<table>
<tr><th>选择</th><th>表情</th><th>图片</th><th>代码</th></tr>
<asp:Repeater ID="Repeater1" runat="server">
<ItemTemplate>
<tr><td><input type="checkbox" class="sm_select" value="<%# Eval("SmID") %>" /><input type="hidden" class="sm_id" value="<%# Eval("SmID") %>" /></td>
<td><img src="<%# BlogInfo.SmiliePath %><%# Eval("Image") %>" alt="" /></td>
<td><input type="text" class="sm_image" value="<%# Server.HtmlEncode(Convert.ToString(Eval("Image"))) %>" /></td>
<td><input type="text" class="sm_code" value="<%# Server.HtmlEncode(Convert.ToString(Eval("Code"))) %>" /></td></tr>
</ItemTemplate>
</asp:Repeater>
<tr><td>新增</td><td></td><td><input type="text" id="new_sm_image" /></td><td><input type="text" id="new_sm_code" /></td></tr>
</table>
<p><input type="button" value="保存" onclick="return AdminForm.save('savesmile', ['sm_id', 'sm_image', 'sm_code'], ['new_sm_code', 'new_sm_image'], 'smile')" />
<input type="button" value="删除选中" onclick="return AdminForm.remove('deleteSmile', 'sm_select', 'smile')" /></p>
