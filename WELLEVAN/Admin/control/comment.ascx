<%@ Control Language="C#" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        Repeater1.DataSource = WELLEVAN.Data.DbProvider.Instance().GetCommentList();
        Repeater1.DataBind();
    }
</script>
<h3>评论管理</h3>
<div id="commentAdmin">
<table>
<tr><th>选择</th><th>作者</th><th>时间</th><th>日志</th><th>内容</th></tr>
<asp:Repeater ID="Repeater1" runat="server">
<ItemTemplate>
<tr><td><input type="checkbox" name="Ids" class="com_select" value="<%# Eval("CommentID") %>" /></td>
<td><%# Server.HtmlEncode(Convert.ToString(Eval("Author"))) %></td>
<td><%# Eval("PostTime") %></td>
<td><a href="/article.aspx?id=<%# Eval("LogID") %>" target="_blank"><%# Eval("LogID") %></a></td>
<td><%# Eval("Content") %></td></tr>
</ItemTemplate>
</asp:Repeater>
</table>
</div>
<p><input type="button" value="删除选中" onclick="return AdminForm.checkedValues('com_select').length > 0 && confirm('确定删除选中的评论吗？') && WELLEVANAdmin.Run('deleteMulitComment', null, 'comment', 'commentAdmin')" /></p>
