<%@ Page Language="C#" MasterPageFile="~/Templete.Master" AutoEventWireup="true" %>
<%@ Register Src="~/Control/guestbook.ascx" TagName="guestbook" TagPrefix="uc" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        WELLEVAN.MessageHelp.ShowGuestBookAction(this, guestbook1);
    }
</script>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<uc:guestbook ID="guestbook1" runat="server" />
</asp:Content>
