<%@ Page Language="C#" MasterPageFile="~/Templete.Master" AutoEventWireup="true" %>
<%@ Register Src="~/Control/guestbook.ascx" TagName="guestbook" TagPrefix="uc" %>
<%@ Register Src="~/Control/commentForm.ascx" TagName="commentForm" TagPrefix="uc" %>
<script runat="server">
    // ?act=edit&id= 修改留言(有权限时显示修改表单)；?act=save|update|delete 显示结果
    protected void Page_Load(object sender, EventArgs e)
    {
        bool canEdit = false;
        commentForm1.Visible = false;
        if (Request.QueryString["act"] == "edit" && Request.IsAuthenticated)
        {
            WELLEVAN.Entity.GuestBook item = WELLEVAN.Data.Business.GuestBookData.GetGuestBookByID(WELLEVAN.Web.RequestWrapper.GetQueryInt("id"));
            canEdit = item != null && guestbook1.CanEdit(item);
        }
        if (canEdit)
        {
            commentForm1.Action = WELLEVAN.Control.MessageType.EditGuestBook;
            commentForm1.Visible = true;
        }
        WELLEVAN.MessageHelp.ShowGuestBookAction(this, guestbook1);
        if (Request.QueryString["act"] == "edit" && !canEdit)
            Master.FindControl("mainWrapper").Controls.Add(new WELLEVAN.Web.UI.MessageBox(WELLEVAN.Web.UI.MessageType.Error, "错误", "没有权限修改此留言", "返回"));
    }
</script>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<uc:guestbook ID="guestbook1" runat="server" />
<uc:commentForm ID="commentForm1" runat="server" />
</asp:Content>
