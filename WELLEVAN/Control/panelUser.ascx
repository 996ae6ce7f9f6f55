<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="panelUser.ascx.cs" Inherits="WELLEVAN.Control.panelUser" %>
<div class="panel-content">
<div id="loginPanel" runat="server">
<p>用户名：<input id="username" type="text" runat="server" maxlength="24" size="12" /></p>
<p>密　码：<input id="password" type="password" runat="server" maxlength="24" size="12" /></p>
<WELLEVAN:HtmlPanel ID="securityCodePanel" runat="server">
<p>验证码：<input type="text" name="scode" size="6" maxlength="6" /> <img id="scodeImg" runat="server" src="/MarkCode.aspx" alt="验证码" /></p>
</WELLEVAN:HtmlPanel>
<p><input id="Login" type="button" runat="server" value="登录" />
<WELLEVAN:HtmlPanel ID="registerPanel" runat="server"><a href="#" onclick="return WELLEVANPage.Register('')">注册</a></WELLEVAN:HtmlPanel></p>
</div>
<div id="loginSuccessPanel" runat="server">
<p>欢迎你，<asp:Label ID="loginName" runat="server" /></p>
<ul>
<WELLEVAN:HtmlPanel ID="postPanel" runat="server"><li><a href="/articleManage.aspx">发表日志</a></li></WELLEVAN:HtmlPanel>
<WELLEVAN:HtmlPanel ID="adminPanel" runat="server"><li><a href="/Admin/default.aspx">管理后台</a></li></WELLEVAN:HtmlPanel>
<li><a href="/login.aspx?act=logout">退出登录</a></li>
</ul>
</div>
</div>
