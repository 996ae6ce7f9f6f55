<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="commentForm.ascx.cs" Inherits="WELLEVAN.Control.commentForm" %>
<%@ Register Src="~/NordeVan/Control/smileList.ascx" TagName="smileList" TagPrefix="uc" %>
<script runat="server">
    // 新增评论/留言走回调(WELLEVANPage.AddComment/AddGuestBook)；修改时走代码中的回发处理(InitMsgBox)
    protected bool IsGuestBook
    {
        get { return Action == WELLEVAN.Control.MessageType.GusetBook || Action == WELLEVAN.Control.MessageType.EditGuestBook; }
    }

    protected bool IsEdit
    {
        get { return Action == WELLEVAN.Control.MessageType.EditComment || Action == WELLEVAN.Control.MessageType.EditGuestBook; }
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        newFields.Visible = !IsEdit;
        message.Visible = IsEdit;
        if (IsEdit)
        {
            // InitMsgBox 读入原内容，回发时保留提交的内容
            string posted = message.Value;
            InitMsgBox();
            if (IsPostBack)
                message.Value = posted;
        }
        else
        {
            btnSubmit.Attributes["onclick"] = IsGuestBook ? "return WELLEVANPage.AddGuestBook()" : "return WELLEVANPage.AddComment()";
        }
    }
</script>
<asp:PlaceHolder ID="commentPanel" runat="server">
<div id="<%= IsGuestBook ? "guestbookForm" : "commentForm" %>" class="formbox">
<h5><%= IsEdit ? "修改" : (IsGuestBook ? "签写" : "发表") %><%= IsGuestBook ? "留言" : "评论" %></h5>
<asp:PlaceHolder ID="newFields" runat="server">
<input type="hidden" name="logID" value="<%= HttpUtility.HtmlEncode(Request.QueryString["id"]) %>" />
<p>名称：<input type="text" name="name" maxlength="24" value="<%= HttpUtility.HtmlEncode(Page.User.Identity.Name) %>" /></p>
<p>密码：<input type="password" name="password" maxlength="24" />（游客使用已注册的名称时填写）</p>
<uc:smileList ID="smileList1" runat="server" />
<p><textarea name="message" id="message" rows="8" cols="60"></textarea></p>
<WELLEVAN:HtmlPanel ID="securityCodePanel" runat="server">
<p>验证码：<input type="text" name="scode" size="6" maxlength="6" />
<img id="scodeImg" runat="server" src="/MarkCode.aspx" alt="验证码" /></p>
</WELLEVAN:HtmlPanel>
</asp:PlaceHolder>
<textarea id="message" runat="server" rows="8" cols="60"></textarea>
<p><input id="btnSubmit" type="submit" runat="server" value="提交" /></p>
<%-- 代码中旧的回发新增路径所用的字段，回调新增不用它们 --%>
<input id="comm_username" type="text" runat="server" visible="false" />
<input id="comm_password" type="password" runat="server" visible="false" />
</div>
</asp:PlaceHolder>
