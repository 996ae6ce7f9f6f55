<%@ Page Language="C#" MasterPageFile="~/Templete.Master" AutoEventWireup="true" CodeBehind="article.aspx.cs" Inherits="WELLEVAN.article" %>
<%@ Register Src="~/Control/firstContent.ascx" TagName="firstContent" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<uc:firstContent ID="article1" runat="server" />
</asp:Content>
