<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="article.ascx.cs" Inherits="WELLEVAN.Control.article" %>
<div class="content-width">
<h3><asp:Label ID="actionTxt" runat="server" /></h3>
<p>作者：<asp:Label ID="author" runat="server" /></p>
<p>分类：<WELLEVAN:CategoryDropDownList ID="CategoryDropDownList1" runat="server" />
模式：<WELLEVAN:ModeDropDownList ID="log_mode" runat="server" /></p>
<p>标题：<input id="log_title" type="text" runat="server" maxlength="255" size="60" /></p>
<p><input id="log_isTop" type="checkbox" runat="server" />置顶
<input id="log_selected" type="checkbox" runat="server" />精华
<input id="log_locked" type="checkbox" runat="server" />锁定
<input id="log_enableRss" type="checkbox" runat="server" checked="checked" />输出到RSS
<input id="log_enableComment" type="checkbox" runat="server" checked="checked" />允许评论</p>
<WELLEVAN:RichTextEditor ID="richTextEditor" runat="server" />
<p><a href="/Blog/Upload.aspx" target="_blank">上传文件</a></p>
<p>标签：<input id="log_tag" type="text" runat="server" size="60" />（用逗号分隔）</p>
<p>引用通告地址：<input id="log_trackbackurl" type="text" runat="server" size="60" /></p>
<p><WELLEVAN:ResourceButton ID="ResourceButton1" runat="server" ResourceName="submit" OnClick="btnSubmit_Click" />
<a id="deletehref" runat="server" onclick="return confirm('确定删除这篇日志吗？');">删除日志</a></p>
</div>
