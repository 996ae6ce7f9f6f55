<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="_default.aspx.cs" Inherits="WELLEVAN.Admin._default" %>
<%@ Register Src="~/Control/header.ascx" TagName="header" TagPrefix="uc" %>
<%@ Register Src="~/Admin/control/message.ascx" TagName="message" TagPrefix="uc" %>
<%@ Register Src="~/Control/sidebar.ascx" TagName="sidebar" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head runat="server">
<title>后台管理</title>
<link rel="stylesheet" type="text/css" href="/styles/default/styles.css" />
<script type="text/javascript" src="/js/WELLEVAN.js"></script>
<script type="text/javascript">
// 后台中浏览的前台视图：其中的链接经后台回调载入工作区
WELLEVANPage.Host = WELLEVANAdmin.Host;
WELLEVANPage.ID = 'admin';
WELLEVANPage.Main = WELLEVANAdmin.Main;

// 后台表单：按 class 收集工作区内各行的值，拼成管理命令的参数
var AdminForm = {
    list: function (cls) {
        var l = document.getElementById('adminContent').getElementsByClassName(cls), a = [];
        for (var i = 0; i < l.length; i++) a.push(l[i].type == 'checkbox' ? String(l[i].checked) : l[i].value);
        return a;
    },
    checkedValues: function (cls) {
        var l = document.getElementById('adminContent').getElementsByClassName(cls), a = [];
        for (var i = 0; i < l.length; i++) if (l[i].checked) a.push(l[i].value);
        return a;
    },
    // 值中的 % 和逗号写作 %25、%2C，逗号连接后服务器端拆分再还原 (Uri.UnescapeDataString)
    esc: function (v) {
        return v.replace(/%/g, '%25').replace(/,/g, '%2C');
    },
    // 新增行：所有文本框都填写时才加在参数最后
    newRow: function (ids) {
        var a = [];
        for (var i = 0; i < ids.length; i++) {
            var e = document.getElementById(ids[i]);
            if (e.type == 'checkbox') a.push(String(e.checked));
            else if (e.value == '') return [];
            else a.push(AdminForm.esc(e.value));
        }
        return [a.join(',')];
    },
    save: function (cmd, rowClasses, newIds, reloadCmd) {
        var p = [];
        for (var i = 0; i < rowClasses.length; i++) p.push(AdminForm.list(rowClasses[i]).map(AdminForm.esc).join(','));
        return WELLEVANAdmin.Run(cmd, p.concat(AdminForm.newRow(newIds)), reloadCmd);
    },
    remove: function (cmd, cls, reloadCmd) {
        var ids = AdminForm.checkedValues(cls);
        if (ids.length == 0 || !confirm('确定删除选中的项目吗？')) return false;
        return WELLEVANAdmin.Run(cmd, ids, reloadCmd);
    },
    move: function () {
        var ids = AdminForm.checkedValues('cat_select');
        if (ids.length == 0) return false;
        return WELLEVANAdmin.Run('moveCategory', ids.concat(AdminForm.list('cat_target')), 'categoryContent');
    },
    // 用户组权限：每组五个选择框（浏览、发表、编辑、删除、上传）的值连成一个串
    rights: function (prefix) {
        var names = ['view', 'post', 'edit', 'delete', 'upload'], rows = [];
        for (var i = 0; i < names.length; i++) {
            var l = AdminForm.list(prefix + names[i]);
            for (var j = 0; j < l.length; j++) rows[j] = (rows[j] || '') + l[j];
        }
        return rows;
    },
    saveGroups: function () {
        var p = [AdminForm.list('grp_id').join(','), AdminForm.list('grp_name').map(AdminForm.esc).join(','), AdminForm.rights('grp_').join(',')];
        var name = document.getElementById('new_grp_name').value;
        if (name != '') p.push(AdminForm.esc(name) + ',' + AdminForm.rights('new_grp_')[0]);
        return WELLEVANAdmin.Run('updateUserGroup', p, 'group');
    },
    // 执行命令，完成后提示
    done: function (cmd) {
        return WELLEVANAdmin.Call(cmd, null, null, null, null, function () { alert('操作完成'); });
    }
};
</script>
</head>
<body>
<form id="form1" runat="server">
<uc:header ID="header1" runat="server" />
<uc:sidebar ID="sidebar1" runat="server" />
<div id="adminContent"><uc:message ID="message2" runat="server" /></div>
<WELLEVAN:Foot ID="Foot1" runat="server" />
</form>
</body>
</html>
