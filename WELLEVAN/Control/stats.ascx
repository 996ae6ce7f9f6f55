<%@ Control Language="C#" %>
<h4>统计</h4>
<table class="listbox">
<tr><td>日志</td><td><%= WELLEVAN.BlogInfo.Instance().ArticleCount %></td></tr>
<tr><td>评论</td><td><%= WELLEVAN.BlogInfo.Instance().CommentCount %></td></tr>
<tr><td>引用</td><td><%= WELLEVAN.BlogInfo.Instance().PingTrackCount %></td></tr>
<tr><td>注册用户</td><td><%= WELLEVAN.BlogInfo.Instance().UserCount %></td></tr>
<tr><td>访问次数</td><td><%= Application["TotalCount"] %></td></tr>
<tr><td>在线人数</td><td><%= Application["OnLine"] %></td></tr>
</table>
