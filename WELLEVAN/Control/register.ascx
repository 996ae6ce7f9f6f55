<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="register.ascx.cs" Inherits="WELLEVAN.Control.register" %>
<asp:PlaceHolder ID="messageboxPanel" runat="server" Visible="false">
<div class="formbox"><h4>注册协议</h4>
<p>请遵守国家相关法律法规，不得发表违法、侵权或骚扰他人的内容。本站有权删除违反规定的内容和用户。</p>
<p><input type="button" id="agreesubmit" runat="server" value="同意" onclick="return WELLEVANPage.Register('agree')" /></p>
</div>
</asp:PlaceHolder>
<asp:PlaceHolder ID="formboxPanel" runat="server" Visible="false">
<div id="registerForm" class="formbox"><h4>注册</h4>
<table cellpadding="2" cellspacing="1">
<tr><td class="formbox-rowheader" width="120">用户名:</td><td class="formbox-content"><input type="text" name="username" maxlength="24" /></td></tr>
<tr><td class="formbox-rowheader">密码:</td><td class="formbox-content"><input type="password" name="password" maxlength="24" /></td></tr>
<tr><td class="formbox-rowheader">确认密码:</td><td class="formbox-content"><input type="password" name="repassword" maxlength="24" /></td></tr>
<tr><td class="formbox-rowheader">性别:</td><td class="formbox-content"><input type="radio" name="gender" value="0" checked="checked" />保密 <input type="radio" name="gender" value="1" />男 <input type="radio" name="gender" value="2" />女</td></tr>
<tr><td class="formbox-rowheader">email:</td><td class="formbox-content"><input type="text" name="email" maxlength="100" />
<select name="hideemail"><option value="false">公开</option><option value="true">隐藏</option></select></td></tr>
<tr><td class="formbox-rowheader">主页:</td><td class="formbox-content"><input type="text" name="homepage" maxlength="255" /></td></tr>
<tr><td class="formbox-rowheader">验证码:</td><td class="formbox-content"><input type="text" name="scode" size="6" maxlength="6" /> <img src="/MarkCode.aspx" alt="验证码" /></td></tr>
</table>
<p><input type="button" value="注册" onclick="return WELLEVANUser.register()" /></p>
</div>
</asp:PlaceHolder>
<asp:PlaceHolder ID="successBox" runat="server" Visible="false">
<div class="formbox"><h4>注册成功</h4><p>注册成功，现在可以登录了。</p></div>
</asp:PlaceHolder>
