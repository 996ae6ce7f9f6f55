<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="userGroup.ascx.cs" Inherits="WELLEVAN.Admin.control.userGroup" %>
<script runat="server">
    // 服务器端 select 在数据绑定时会清空写在标记里的 option，所以由数据源生成
    protected string[] Levels = new string[] { "0", "1", "2", "3" };
</script>
<h3>用户组</h3>
<p>权限等级 0–3，数字越大权限越多。</p>
<table>
<tr><th>选择</th><th>名称</th><th>浏览</th><th>发表</th><th>编辑</th><th>删除</th><th>上传</th></tr>
<asp:Repeater ID="userGroupView" runat="server">
<ItemTemplate>
<tr><td><input id="groupSelect" type="checkbox" runat="server" class="grp_select" /><input type="hidden" class="grp_id" value="<%# Eval("GroupID") %>" /></td>
<td><input type="text" class="grp_name" value="<%# Server.HtmlEncode(Convert.ToString(Eval("Name"))) %>" /></td>
<td><select id="view" runat="server" class="grp_view" DataSource='<%# Levels %>' /></td>
<td><select id="post" runat="server" class="grp_post" DataSource='<%# Levels %>' /></td>
<td><select id="edit" runat="server" class="grp_edit" DataSource='<%# Levels %>' /></td>
<td><select id="delete" runat="server" class="grp_delete" DataSource='<%# Levels %>' /></td>
<td><select id="upload" runat="server" class="grp_upload" DataSource='<%# Levels %>' /></td></tr>
</ItemTemplate>
</asp:Repeater>
<tr><td>新增</td><td><input type="text" id="new_grp_name" /></td><td><select class="new_grp_view"><option value="0">0</option><option value="1">1</option><option value="2">2</option><option value="3">3</option></select></td><td><select class="new_grp_post"><option value="0">0</option><option value="1">1</option><option value="2">2</option><option value="3">3</option></select></td><td><select class="new_grp_edit"><option value="0">0</option><option value="1">1</option><option value="2">2</option><option value="3">3</option></select></td><td><select class="new_grp_delete"><option value="0">0</option><option value="1">1</option><option value="2">2</option><option value="3">3</option></select></td><td><select class="new_grp_upload"><option value="0">0</option><option value="1">1</option><option value="2">2</option><option value="3">3</option></select></td></tr>
</table>
<p><input type="button" value="保存" onclick="return AdminForm.saveGroups()" />
<input type="button" value="删除选中" onclick="return AdminForm.remove('deleteUserGroup', 'grp_select', 'group')" /></p>
