<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="settings.ascx.cs" Inherits="WELLEVAN.Admin.control.settings" %>
<h3>基本设置</h3>
<table>
<tr><td>博客标题</td><td><input type="text" class="setting" size="60" value="<%= Server.HtmlEncode(GetSettingValue("blogTitle", true)) %>" /></td></tr>
<tr><td>博客描述</td><td><textarea class="setting" rows="3" cols="60"><%= Server.HtmlEncode(GetSettingValue("blogDescription", true)) %></textarea></td></tr>
<tr><td>博客地址</td><td><input type="text" class="setting" size="60" value="<%= Server.HtmlEncode(GetSettingValue("baseURL", true)) %>" /></td></tr>
<tr><td>Logo 图片</td><td><input type="text" class="setting" size="60" value="<%= Server.HtmlEncode(GetSettingValue("logoImage", true)) %>" /></td></tr>
<tr><td>站长</td><td><input type="text" class="setting" size="60" value="<%= Server.HtmlEncode(GetSettingValue("blogWebMaster", true)) %>" /></td></tr>
<tr><td>站长邮箱</td><td><input type="text" class="setting" size="60" value="<%= Server.HtmlEncode(GetSettingValue("blogWebMasterEmail", true)) %>" /></td></tr>
<tr><td>语言</td><td><input type="text" class="setting" size="60" value="<%= Server.HtmlEncode(GetSettingValue("blogLanguage", true)) %>" /></td></tr>
<tr><td>默认显示模式（normal / list）</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("defaultViewMode")) %>" /></td></tr>
<tr><td>普通模式每页日志数</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("articlePerPageNormal")) %>" /></td></tr>
<tr><td>列表模式每页日志数</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("articlePerPageList")) %>" /></td></tr>
<tr><td>列表每页条数</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("listEntryPerPage")) %>" /></td></tr>
<tr><td>每页评论数</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("commentPerPage")) %>" /></td></tr>
<tr><td>评论按时间排序（1 是 / 0 否）</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("commentTimeOrder")) %>" /></td></tr>
<tr><td>引用与评论一起显示（1 是 / 0 否）</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("showTrackbackWithComment")) %>" /></td></tr>
<tr><td>引用显示位置</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("showTrackbackPosition")) %>" /></td></tr>
<tr><td>最新日志条数</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("recentArticleList")) %>" /></td></tr>
<tr><td>最新评论条数</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("recentCommentList")) %>" /></td></tr>
<tr><td>动态日历（1 是 / 0 否）</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("enableDynamicCalendar")) %>" /></td></tr>
<tr><td>日志自动截断（1 是 / 0 否）</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("enableContentAutoSplit")) %>" /></td></tr>
<tr><td>自动截断字数</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("contentAutoSplitChars")) %>" /></td></tr>
<tr><td>允许注册（1 是 / 0 否）</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("enableRegister")) %>" /></td></tr>
<tr><td>使用验证码（1 是 / 0 否）</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("enableSecurityCode")) %>" /></td></tr>
<tr><td>接收引用（1 是 / 0 否）</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("enableTrackbackIn")) %>" /></td></tr>
<tr><td>发送引用（1 是 / 0 否）</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("enableTrackbackOut")) %>" /></td></tr>
<tr><td>允许评论（1 是 / 0 否）</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("enableComment")) %>" /></td></tr>
<tr><td>评论最大长度</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("maxCommentLength")) %>" /></td></tr>
<tr><td>评论中最多链接数</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("maxCommentURLCount")) %>" /></td></tr>
<tr><td>开放留言本（1 是 / 0 否）</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("enableGuestBook")) %>" /></td></tr>
<tr><td>留言每页条数</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("entryPerPageGuestBook")) %>" /></td></tr>
<tr><td>样式表</td><td><input type="text" class="setting" size="60" value="<%= Server.HtmlEncode(GetSettingValue("styleSheet", true)) %>" /></td></tr>
<tr><td>图片目录</td><td><input type="text" class="setting" size="60" value="<%= Server.HtmlEncode(GetSettingValue("imageFolder", true)) %>" /></td></tr>
<tr><td>表情目录</td><td><input type="text" class="setting" size="60" value="<%= Server.HtmlEncode(GetSettingValue("smiliesFolder", true)) %>" /></td></tr>
<tr><td>每行表情数</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("smiliesPerRow")) %>" /></td></tr>
<tr><td>发言最短间隔（秒）</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("minPostDuration")) %>" /></td></tr>
<tr><td>记录访客（1 是 / 0 否）</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("enableVisitorRecord")) %>" /></td></tr>
<tr><td>访客记录最多条数</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("maxVisitorRecord")) %>" /></td></tr>
<tr><td>允许上传（1 是 / 0 否）</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("enableUpload")) %>" /></td></tr>
<tr><td>上传文件大小上限（字节）</td><td><input type="text" class="setting" size="10" value="<%= Server.HtmlEncode(GetSettingValue("uploadSize")) %>" /></td></tr>
<tr><td>上传目录</td><td><input type="text" class="setting" size="60" value="<%= Server.HtmlEncode(GetSettingValue("uploadPath", true)) %>" /></td></tr>
<tr><td>允许上传的类型（逗号分隔）</td><td><input type="text" class="setting" size="60" value="<%= Server.HtmlEncode(GetSettingValue("uploadTypes", true)) %>" /></td></tr>
<tr><td>页脚</td><td><textarea class="setting" rows="3" cols="60"><%= Server.HtmlEncode(GetSettingValue("foot", true)) %></textarea></td></tr>
</table>
<p><input type="button" value="保存设置" onclick="return WELLEVANAdmin.Run('updateSettings', AdminForm.list('setting'), 'settings')" /></p>
