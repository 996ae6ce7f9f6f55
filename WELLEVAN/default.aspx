<%@ Page Language="C#" MasterPageFile="~/Templete.Master" AutoEventWireup="true" CodeBehind="_default.aspx.cs" Inherits="WELLEVAN._default" %>
<%@ Register Src="~/Control/content.ascx" TagName="content" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder" runat="server">
<uc:content ID="content" runat="server" />
</asp:Content>
