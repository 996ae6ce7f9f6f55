<%@ Page Language="C#" MasterPageFile="~/Templete.Master" AutoEventWireup="true" %>
<%@ Register Src="~/Control/comment.ascx" TagName="comment" TagPrefix="uc" %>
<%@ Register Src="~/Control/commentForm.ascx" TagName="commentForm" TagPrefix="uc" %>
<script runat="server">
    // ?act=edit&id= 修改评论(有权限时显示修改表单)；?act=save|update|delete&logid= 显示结果
    protected void Page_Load(object sender, EventArgs e)
    {
        bool canEdit = false;
        commentForm1.Visible = false;
        if (Request.QueryString["act"] == "edit" && Request.IsAuthenticated)
        {
            WELLEVAN.Entity.Comment item = WELLEVAN.Data.DbProvider.Instance().GetCommentByID(WELLEVAN.Web.RequestWrapper.GetQueryInt("id"));
            canEdit = item != null && WELLEVAN.Web.ViewHelp.checkCommentEditPermission(item);
        }
        if (canEdit)
        {
            commentForm1.Action = WELLEVAN.Control.MessageType.EditComment;
            commentForm1.Visible = true;
        }
        WELLEVAN.MessageHelp.ShowCommentAction(this, comment1);
        if (Request.QueryString["act"] == "edit" && !canEdit)
            Master.FindControl("mainWrapper").Controls.Add(new WELLEVAN.Web.UI.MessageBox(WELLEVAN.Web.UI.MessageType.Error, "错误", "没有权限修改此评论", "返回"));
    }
</script>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<uc:comment ID="comment1" runat="server" />
<uc:commentForm ID="commentForm1" runat="server" />
</asp:Content>
