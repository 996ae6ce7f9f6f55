<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="userDetails.ascx.cs" Inherits="WELLEVAN.Control.userDetails" %>
<asp:PlaceHolder ID="userProfile" runat="server" Visible="false">
<div class="formbox"><h4>用户资料</h4>
<asp:Repeater ID="userDetailRP" runat="server">
<ItemTemplate><asp:Literal ID="viewContent" runat="server" /></ItemTemplate>
</asp:Repeater>
</div>
</asp:PlaceHolder>
<asp:PlaceHolder ID="userEdit" runat="server" Visible="false">
<div id="userEditForm" class="formbox"><h4>修改资料</h4>
<asp:Repeater ID="editDetailRP" runat="server">
<ItemTemplate>
<input type="hidden" name="userID" value="<%# Eval("UserID") %>" />
<table cellpadding="2" cellspacing="1">
<asp:Literal ID="editUserContent" runat="server" />
<tr><td class="formbox-rowheader" width="120">密码:</td><td class="formbox-content"><input type="password" name="password" maxlength="24" /></td></tr>
<tr><td class="formbox-rowheader">性别:</td><td class="formbox-content">
<input type="radio" id="gender1" runat="server" name="gender" value="0" />保密
<input type="radio" id="gender2" runat="server" name="gender" value="1" />男
<input type="radio" id="gender3" runat="server" name="gender" value="2" />女</td></tr>
<tr><td class="formbox-rowheader">email:</td><td class="formbox-content"><input type="text" name="email" maxlength="100" value="<%# HttpUtility.HtmlAttributeEncode((string)Eval("Email")) %>" />
<select name="hideemail"><option value="false">公开</option><option value="true"<%# (bool)Eval("HideEmail") ? " selected=\"selected\"" : "" %>>隐藏</option></select></td></tr>
<tr><td class="formbox-rowheader">主页:</td><td class="formbox-content"><input type="text" name="homepage" maxlength="255" value="<%# HttpUtility.HtmlAttributeEncode((string)Eval("Homepage")) %>" /></td></tr>
<WELLEVAN:HtmlPanel ID="securityCodePanel" runat="server">
<tr><td class="formbox-rowheader">验证码:</td><td class="formbox-content"><input type="text" name="scode" size="6" maxlength="6" /> <img src="/MarkCode.aspx" alt="验证码" /></td></tr>
</WELLEVAN:HtmlPanel>
</table>
<p><input type="button" value="保存" onclick="return WELLEVANUser.update()" /></p>
</ItemTemplate>
</asp:Repeater>
</div>
</asp:PlaceHolder>
