<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="../../Blog/Admin/control/misc.ascx.cs" Inherits="WELLEVAN.Blog.Admin.control.misc" %>
<h3>维护</h3>
<p><input type="button" value="重新统计全站数据" onclick="return AdminForm.done('resync_g')" />
<input type="button" value="重新统计分类日志数" onclick="return AdminForm.done('resync_c')" />
<input type="button" value="重新统计日志评论数" onclick="return AdminForm.done('resync_a')" />
<input type="button" value="重新统计用户数据" onclick="return AdminForm.done('resync_u')" /></p>
<p><input type="button" value="清除不活跃用户" onclick="return confirm('删除30天内没有访问且没有发言的用户？') && AdminForm.done('clean_u')" />
<input type="button" value="清空访客记录" onclick="return confirm('清空全部访客记录？') && AdminForm.done('clean_vc')" />
<input type="button" value="清除旧留言" onclick="return confirm('删除30天以前的留言？') && AdminForm.done('clean_gb')" /></p>
