<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ajaxpage.aspx.cs" Inherits="WELLEVAN.Blog.ajaxpage" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<WELLEVAN:WELLEVANCallBack ID="WELLEVANCallBack1" runat="server" ExtendClientID="ajax" />
</form>
</body>
</html>
