<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WebForm2.aspx.cs" Inherits="WELLEVAN.Blog.WebForm2" %>
<!DOCTYPE html>
<html>
<head><title>WebForm2</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
