<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Upload.aspx.cs" Inherits="WELLEVAN.Blog.Upload" %>
<!DOCTYPE html>
<html>
<head><title>上传文件</title></head>
<body>
<form id="uploadForm" runat="server" enctype="multipart/form-data">
<asp:Panel ID="Panel1" runat="server">
<input type="file" name="uploadFile" />
<asp:Button ID="Button2" runat="server" Text="上传" OnClick="Button2_Click" />
</asp:Panel>
<asp:Panel ID="Panel2" runat="server" Visible="false">
<asp:Label ID="Label1" runat="server" />
<asp:Button ID="Button1" runat="server" Text="继续上传" OnClick="Button1_Click" />
</asp:Panel>
</form>
</body>
</html>
