<%@ Page Language="C#" MasterPageFile="~/Templete.Master" AutoEventWireup="true" CodeBehind="articleManage.aspx.cs" Inherits="WELLEVAN.articleManage" %>
<%@ Register Src="~/Control/article.ascx" TagName="article" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<uc:article ID="article1" runat="server" />
</asp:Content>
