<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="sidebar.ascx.cs" Inherits="WELLEVAN.Control.sidebar" %>
<div id="adminSidebar">
<h5>管理</h5>
<ul>
<li><a href="#" onclick="return WELLEVANAdmin.Show('message')">后台首页</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('settings')">基本设置</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('categoryContent')">分类管理</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('group')">用户组</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('comment')">评论管理</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('smile')">表情</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('wordFilter')">过滤词</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('announce')">公告</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('linkContent')">链接</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('extensionLink')">扩展链接</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('widget')">挂件</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('plugins')">插件</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('theme')">主题</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('attachments')">附件</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('database')">数据库</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('misc')">维护</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Run('clearCache', null, 'message')">清除缓存</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Run('closedSite', null, 'message')">关闭网站</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Run('openSite', null, 'message')">开放网站</a></li>
</ul>
<h5>浏览</h5>
<ul>
<li><a href="#" onclick="return WELLEVANAdmin.Show('articleList')">日志</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('commentlist')">评论</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('guestbooklist')">留言</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('trackbacklist')">引用</a></li>
<li><a href="#" onclick="return WELLEVANAdmin.Show('userlist')">用户</a></li>
<li><a href="/default.aspx">返回首页</a></li>
</ul>
</div>
