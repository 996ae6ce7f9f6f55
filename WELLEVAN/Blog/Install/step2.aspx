<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="step2.aspx.cs" Inherits="WELLEVAN.Blog.Install.step2" %>
<!DOCTYPE html>
<html>
<head><title>安装 WELLEVAN 博客 - 第二步</title></head>
<body>
<form id="form1" runat="server">
<h3>数据库连接</h3>
<p>服务器：<input type="text" name="dataSource" /></p>
<p>数据库名：<input type="text" name="dataName" /></p>
<p>用户名：<input type="text" name="userName" /></p>
<p>密码：<input type="password" name="password" /></p>
<h3>博客信息</h3>
<p>管理员：<input type="text" name="adminName" /></p>
<p>管理员密码：<input type="password" name="adminPassword" /></p>
<p>博客标题：<input type="text" name="blogTitle" /></p>
<p><input type="submit" value="安装" /></p>
<p><asp:Label ID="Label1" runat="server" /></p>
</form>
</body>
</html>
