<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ajaxpage.aspx.cs" Inherits="WELLEVAN.Admin.ajaxpage" %>
<form id="form1" runat="server"><WELLEVAN:AdminCallBack ID="admin" runat="server" /></form>
