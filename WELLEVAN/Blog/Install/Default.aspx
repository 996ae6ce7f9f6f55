<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="WELLEVAN.Blog.Install.Default" %>
<!DOCTYPE html>
<html>
<head><title>安装 WELLEVAN 博客</title></head>
<body>
<form id="form1" runat="server">
<h3>安装 WELLEVAN 博客（SQL Server）</h3>
<p>安装程序将在 SQL Server 上建立博客数据库，并创建管理员帐号。</p>
<p><a href="step2.aspx">下一步</a></p>
</form>
</body>
</html>
