<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="wordFilter.ascx.cs" Inherits="WELLEVAN.Admin.control.wordFilter" %>
<script runat="server">
    // 服务器端 select 在数据绑定时会清空写在标记里的 option，所以由数据源生成
    protected ListItem[] Modes = new ListItem[] { new ListItem("禁止", "0"), new ListItem("替换", "1") };
</script>
<h3>过滤词</h3>
<table>
<tr><th>选择</th><th>过滤词</th><th>替换为</th><th>正则表达式</th><th>处理方式</th></tr>
<asp:Repeater ID="Repeater1" runat="server">
<ItemTemplate>
<tr><td><input type="checkbox" class="wf_select" value="<%# Eval("WordFilterID") %>" /><input type="hidden" class="wf_id" value="<%# Eval("WordFilterID") %>" /></td>
<td><input type="text" class="wf_text" value="<%# Server.HtmlEncode(Convert.ToString(Eval("Text"))) %>" /></td>
<td><input type="text" class="wf_replace" value="<%# Server.HtmlEncode(Convert.ToString(Eval("Replace"))) %>" /></td>
<td><input id="regexp" type="checkbox" runat="server" class="wf_regexp" /></td>
<td><select id="mode" runat="server" class="wf_mode" DataSource='<%# Modes %>' DataTextField="Text" DataValueField="Value" /></td></tr>
</ItemTemplate>
</asp:Repeater>
<tr><td>新增</td><td><input type="text" id="new_wf_text" /></td><td><input type="text" id="new_wf_replace" /></td>
<td><input type="checkbox" id="new_wf_regexp" /></td><td><select id="new_wf_mode"><option value="0">禁止</option><option value="1">替换</option></select></td></tr>
</table>
<p><input type="button" value="保存" onclick="return AdminForm.save('saveWordFilter', ['wf_id', 'wf_text', 'wf_replace', 'wf_regexp', 'wf_mode'], ['new_wf_text', 'new_wf_replace', 'new_wf_regexp', 'new_wf_mode'], 'wordFilter')" />
<input type="button" value="删除选中" onclick="return AdminForm.remove('deleteWordFilter', 'wf_select', 'wordFilter')" /></p>
