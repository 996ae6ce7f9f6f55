<%@ Control Language="C#" %>
<%@ Import Namespace="System.IO" %>
<h3>主题</h3>
<div id="themeForm">
<% string sheet = WELLEVAN.BlogInfo.Instance().GetSetting("styleSheet").Value1; %>
<p>当前样式：<%= Server.HtmlEncode(sheet) %></p>
<p>选择主题：<select name="themeName">
<% foreach (string dir in Directory.GetDirectories(Server.MapPath("~/styles/"))) { %>
<option value="<%= Path.GetFileName(dir) %>"<%= sheet.Contains("/" + Path.GetFileName(dir) + "/") ? " selected=\"selected\"" : "" %>><%= Path.GetFileName(dir) %></option>
<% } %>
</select>
<input type="button" value="应用" onclick="return WELLEVANAdmin.Run('changeTheme', null, 'theme', 'themeForm')" /></p>
</div>
