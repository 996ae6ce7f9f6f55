<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="firstContent.ascx.cs" Inherits="WELLEVAN.Control.firstContent" %>
<%@ Register Src="~/Control/commentList.ascx" TagName="commentList" TagPrefix="uc" %>
<%@ Register Src="~/Control/commentForm.ascx" TagName="commentForm" TagPrefix="uc" %>
<asp:Repeater ID="singleArticleRP" runat="server">
<ItemTemplate>
<div class="content">
<div class="content-title"><asp:Literal ID="articleTitle" runat="server" /></div>
<div class="content-label"><asp:Literal ID="articleLabel" runat="server" /></div>
<div class="content-fontsize"><asp:Literal ID="articleFontsize" runat="server" /></div>
<div id="articleContent" class="content-body"><asp:Literal ID="articleContent" runat="server" /></div>
<div class="content-urls"><asp:Literal ID="articleUrls" runat="server" /></div>
</div>
<asp:Literal ID="commentTop" runat="server" />
</ItemTemplate>
</asp:Repeater>
<div class="article-links"><WELLEVAN:PreviousAndNextLink ID="PreviousAndNextLink1" runat="server" /></div>
<div id="commentListBox"><uc:commentList ID="CommentList1" runat="server" /></div>
<a name="commentbox"></a>
<uc:commentForm ID="commentForm1" runat="server" />
