// 站点脚本：回调客户端 (WELLEVAN.WebControls.UI.CallBack) 以及页面代码写入的函数

// 回调客户端：POST 命令名、参数及表单字段到宿主页面，把返回的HTML放入目标元素
var WELLEVANCallBack = {
    Send: function (host, callBackID, command, params, targetId, query, form, onDone) {
        var body = ['WELLEVAN_CallBackID=' + encodeURIComponent(callBackID),
            'WELLEVAN_CallBackParam=' + encodeURIComponent(command)];
        var i;
        params = params || [];
        for (i = 0; i < params.length; i++) {
            body.push('WELLEVAN_CallBackParam=' + encodeURIComponent(params[i]));
        }
        var fields = WELLEVANCallBack.FormFields(form);
        var withCode = fields.join('&').match(/(^|&)scode=/);
        body = body.concat(fields);
        var xhr = new XMLHttpRequest();
        xhr.open('POST', host + (query ? '?' + query : ''), true);
        xhr.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded; charset=UTF-8');
        xhr.onreadystatechange = function () {
            if (xhr.readyState != 4) return;
            if (withCode) WELLEVANCallBack.RefreshCode();
            if (xhr.status != 200) {
                alert(xhr.responseText || ('请求失败: ' + xhr.status));
                return;
            }
            if (targetId) WELLEVANCallBack.Show(targetId, xhr.responseText);
            if (onDone) onDone(xhr.responseText);
        };
        xhr.send(body.join('&'));
        return false;
    },

    // form: 元素id (取其中有name的输入项) 或 {name: value} 对象
    FormFields: function (form) {
        var fields = [];
        var i, name;
        if (!form) return fields;
        if (typeof form != 'string') {
            for (name in form) {
                fields.push(encodeURIComponent(name) + '=' + encodeURIComponent(form[name]));
            }
            return fields;
        }
        var box = document.getElementById(form);
        if (!box) return fields;
        var items = box.querySelectorAll('input, select, textarea');
        for (i = 0; i < items.length; i++) {
            var item = items[i];
            if (!item.name || item.name.indexOf('__') == 0 || item.disabled) continue;
            if ((item.type == 'checkbox' || item.type == 'radio') && !item.checked) continue;
            if (item.type == 'button' || item.type == 'submit' || item.type == 'image') continue;
            fields.push(encodeURIComponent(item.name) + '=' + encodeURIComponent(item.value));
        }
        return fields;
    },

    // 验证码只能用一次: 提交后重新载入验证码图片
    RefreshCode: function () {
        var images = document.getElementsByTagName('img');
        for (var i = 0; i < images.length; i++) {
            if (/MarkCode\.aspx/i.test(images[i].src)) images[i].src = '/MarkCode.aspx?' + new Date().getTime();
        }
    },

    Show: function (targetId, html) {
        var target = document.getElementById(targetId);
        if (!target) return;
        target.innerHTML = html;
        var scripts = target.getElementsByTagName('script');
        for (var i = 0; i < scripts.length; i++) {
            if (!scripts[i].src) window.eval(scripts[i].text);
        }
    }
};

// 前台 (/Blog/ajaxpage.aspx, WELLEVANCallBack ExtendClientID="ajax")
var WELLEVANPage = {
    Host: '/Blog/ajaxpage.aspx',
    ID: 'ajax',
    Main: 'mainContent',
    Last: null,

    Call: function (command, params, targetId, query, form, onDone) {
        if (targetId == WELLEVANPage.Main) {
            WELLEVANPage.Last = { command: command, query: query };
            window.scrollTo(0, 0);
        }
        return WELLEVANCallBack.Send(WELLEVANPage.Host, WELLEVANPage.ID, command, params, targetId, query, form, onDone);
    },

    // 重新加载主区域最后一次的内容
    // 重新载入主栏上一次的内容；还没有回调载入过主栏时重新载入页面
    Reload: function () {
        var last = WELLEVANPage.Last;
        if (!last) {
            location.reload();
            return false;
        }
        return WELLEVANPage.Call(last.command, null, WELLEVANPage.Main, last.query);
    },

    Show: function (command, query) {
        return WELLEVANPage.Call(command, null, WELLEVANPage.Main, query);
    },

    // 文章列表分页: key 为 cat, user, date, q, tag, selected
    ArticleCall: function (page, key, value) {
        var query = 'page=' + page;
        if (key) query += '&' + (key == 'cat' ? 'catID' : key) + '=' + encodeURIComponent(value);
        return WELLEVANPage.Show('articleList', query);
    },

    // 评论列表分页: key 为 cat, user
    CommentCall: function (page, key, value) {
        var query = 'page=' + page;
        if (key) query += '&' + key + '=' + encodeURIComponent(value);
        return WELLEVANPage.Show('commentlist', query);
    },

    // 其他列表分页 (guestbooklist, trackbacklist, userlist ...)
    ListCall: function (command, page, query) {
        return WELLEVANPage.Show(command, 'page=' + page + (query ? '&' + query : ''));
    },

    ArticleContent: function (id) {
        return WELLEVANPage.Show('singleArticle', 'ID=' + id);
    },

    ArticleMode: function (mode) {
        document.cookie = 'articleMode=' + mode + '; path=/';
        return WELLEVANPage.Show('articleList', 'page=1&mode=' + mode);
    },

    TrackBackCall: function (id) {
        return WELLEVANPage.Show('trackbacklist', 'id=' + id);
    },

    Index: function () { return WELLEVANPage.ArticleCall(1); },
    GuestBook: function () { return WELLEVANPage.Show('guestbooklist'); },
    Comments: function () { return WELLEVANPage.Show('commentlist'); },
    UserList: function () { return WELLEVANPage.Show('userlist'); },
    Visitors: function () { return WELLEVANPage.Show('visitors'); },
    TagCloud: function () { return WELLEVANPage.Show('tagcloud'); },
    Register: function (step) { return WELLEVANPage.Show('registerView', step ? 'act=' + step : null); },

    // 侧栏面板: 放入 id 与命令同名的元素
    Panel: function (name) {
        return WELLEVANPage.Call(name, null, name);
    },

    AddComment: function () {
        return WELLEVANPage.Call('addcomment', null, null, null, 'commentForm', function () {
            WELLEVANPage.Reload();
        });
    },

    EditComment: function (id, logID) {
        location.href = '/comment.aspx?act=edit&id=' + id + '&logid=' + logID;
        return false;
    },

    DeleteComment: function (id, logID) {
        if (!confirm('确定删除这条评论吗?')) return false;
        return WELLEVANPage.Call('deleteComment', null, null, null, { id: id }, function () {
            WELLEVANPage.Reload();
        });
    },

    AddGuestBook: function () {
        return WELLEVANPage.Call('addGuestBook', null, null, null, 'guestbookForm', function () {
            WELLEVANPage.GuestBook();
        });
    },

    DeleteGuestBook: function (id) {
        if (!confirm('确定删除这条留言吗?')) return false;
        return WELLEVANPage.Call('deleteGuestBook', null, null, null, { id: id }, function () {
            WELLEVANPage.Reload();
        });
    },

    DeleteTrackBack: function (id) {
        if (!confirm('确定删除这条引用吗?')) return false;
        return WELLEVANPage.Call('deleteTrackBack', null, null, null, { id: id }, function () {
            WELLEVANPage.Reload();
        });
    }
};

// 用户
var WELLEVANUser = {
    detail: function (id) {
        return WELLEVANPage.Show('userDetails', 'id=' + id);
    },

    getUserEditDetail: function (id) {
        return WELLEVANPage.Show('userDetails', 'act=edit&id=' + id);
    },

    deleteUser: function (id) {
        if (!confirm('确定删除该用户吗?')) return false;
        return WELLEVANPage.Call('deleteUser', null, null, null, { id: id }, function () {
            WELLEVANPage.UserList();
        });
    },

    login: function () {
        return WELLEVANPage.Call('validateUser', null, null, null, 'loginForm', function (text) {
            if (text == 'True') location.reload();
            else alert('登录失败，请检查用户名、密码和验证码');
        });
    },

    register: function () {
        return WELLEVANPage.Call('registerUser', null, null, null, 'registerForm', function () {
            WELLEVANPage.Register('save');
        });
    },

    update: function () {
        var id = document.getElementById('userEditForm').querySelector('[name=userID]').value;
        return WELLEVANPage.Call('updateUser', null, null, null, 'userEditForm', function () {
            WELLEVANUser.detail(id);
        });
    },

    logout: function () {
        location.href = '/login.aspx?act=logout';
        return false;
    }
};

// 文章页面
function setFontSize(size) {
    var content = document.getElementById('articleContent');
    if (content) content.style.fontSize = size + 'pt';
}

// 评论与引用的显示
function toggleComments(showComments, showTrackbacks) {
    var box = document.getElementById('commentListBox');
    if (!box) return;
    var items = box.children;
    for (var i = 0; i < items.length; i++) {
        if (/\bcomment\b/.test(items[i].className)) items[i].style.display = showComments ? '' : 'none';
        if (/\btrackback\b/.test(items[i].className)) items[i].style.display = showTrackbacks ? '' : 'none';
    }
}

// 评论顺序倒转
function toggleOrder() {
    var box = document.getElementById('commentListBox');
    if (!box) return;
    var items = [];
    for (var i = 0; i < box.children.length; i++) items.push(box.children[i]);
    for (i = items.length - 1; i >= 0; i--) box.appendChild(items[i]);
}

// 引用评论到留言框
function doQuote(elementId, author) {
    var source = document.getElementById(elementId);
    var message = document.getElementById('message') || document.getElementsByName('message')[0];
    if (!source || !message) return;
    var text = (source.innerText || source.textContent).replace(/[\r\n]+/g, ' ');
    message.value += '[quote=' + author + ']' + text + '[/quote]\n';
    message.focus();
}

// 显示/隐藏 UBB 媒体对象
function ubbShowObj(type, id, url, width, height) {
    var flag = document.getElementById('bShow' + id);
    var box = document.getElementById(id);
    if (!box) return;
    if (flag && flag.value == '1') {
        box.innerHTML = '';
        flag.value = '-1';
        return;
    }
    if (type == 'swf') {
        box.innerHTML = '<embed src="' + url + '" width="' + width + '" height="' + height
            + '" type="application/x-shockwave-flash" quality="high"></embed>';
    }
    if (flag) flag.value = '1';
}

// 编辑器工具栏 "插入代码"
function ShowMyDialog(button) {
    var textarea = button.parentNode.parentNode.getElementsByTagName('textarea')[0];
    var code = prompt('插入代码', '');
    if (!textarea || !code) return;
    code = code.replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;');
    var html = '<pre>' + code + '</pre>';
    var start = textarea.selectionStart || textarea.value.length;
    textarea.value = textarea.value.substring(0, start) + html + textarea.value.substring(start);
}

// 后台 (/Admin/ajaxpage.aspx, AdminCallBack ExtendClientID="admin")
var WELLEVANAdmin = {
    Host: '/Admin/ajaxpage.aspx',
    Main: 'adminContent',

    Call: function (command, params, targetId, query, form, onDone) {
        return WELLEVANCallBack.Send(WELLEVANAdmin.Host, 'admin', command, params, targetId, query, form, onDone);
    },

    // 在工作区显示一个后台命令 (settings, categoryContent ...)
    Show: function (command, query) {
        return WELLEVANAdmin.Call(command, null, WELLEVANAdmin.Main, query);
    },

    // 执行命令后重新显示 reloadCommand (没有时显示命令本身的结果)
    Run: function (command, params, reloadCommand, form) {
        return WELLEVANAdmin.Call(command, params, reloadCommand ? null : WELLEVANAdmin.Main, null, form, function () {
            if (reloadCommand) WELLEVANAdmin.Show(reloadCommand);
        });
    },

    // 工作区内所有名为 name 的输入项的值，逗号连接 (复选框为 true/false)
    Values: function (name) {
        var items = document.getElementById(WELLEVANAdmin.Main).querySelectorAll('[name="' + name + '"]');
        var values = [];
        for (var i = 0; i < items.length; i++) {
            values.push(items[i].type == 'checkbox' ? (items[i].checked ? 'true' : 'false') : items[i].value);
        }
        return values.join(',');
    },

    // 工作区内选中的名为 name 的复选框的值
    Checked: function (name) {
        var items = document.getElementById(WELLEVANAdmin.Main).querySelectorAll('[name="' + name + '"]');
        var values = [];
        for (var i = 0; i < items.length; i++) {
            if (items[i].checked) values.push(items[i].value);
        }
        return values;
    },

    // 元素内所有有name的输入项的值 (按顺序, 复选框为 true/false 或 1/0 见 value)
    Fields: function (containerId) {
        var items = document.getElementById(containerId).querySelectorAll('input[name], select[name], textarea[name]');
        var values = [];
        for (var i = 0; i < items.length; i++) {
            if (items[i].type == 'button' || items[i].type == 'submit') continue;
            values.push(items[i].type == 'checkbox' ? (items[i].checked ? '1' : '0') : items[i].value);
        }
        return values;
    },

    // 删除选中的项: 参数 [1..n] 为选中的 id
    DeleteChecked: function (command, name, reloadCommand) {
        var ids = WELLEVANAdmin.Checked(name);
        if (ids.length == 0 || !confirm('确定删除选中的项吗?')) return false;
        return WELLEVANAdmin.Run(command, ids, reloadCommand);
    }
};

// 附件管理
var AdminFile = {
    GetFile: function (path) {
        return WELLEVANAdmin.Show('attachments', 'path=' + encodeURIComponent(path));
    },
    DeleteFolder: function (path) {
        if (!confirm('确定删除该文件夹吗?')) return false;
        return WELLEVANAdmin.Show('attachments', 'folder=' + encodeURIComponent(path));
    },
    DeleteFile: function (path) {
        if (!confirm('确定删除该文件吗?')) return false;
        return WELLEVANAdmin.Show('attachments', 'file=' + encodeURIComponent(path));
    }
};

// 数据库维护
var AdminDataBase = {
    backup: function () {
        return WELLEVANAdmin.Show('database', 'action=backup');
    },
    compact: function () {
        return WELLEVANAdmin.Show('database', 'action=compact');
    },
    restore: function (file) {
        if (!confirm('确定用该备份恢复数据库吗?')) return false;
        return WELLEVANAdmin.Show('database', 'action=restore&file=' + encodeURIComponent(file));
    },
    deleteData: function (file) {
        if (!confirm('确定删除该备份吗?')) return false;
        return WELLEVANAdmin.Show('database', 'action=delete&file=' + encodeURIComponent(file));
    }
};

// 插件
var AdminPlugin = {
    Install: function (name) {
        return WELLEVANAdmin.Run('Install', [name], 'plugins');
    },
    UnInstall: function (name) {
        return WELLEVANAdmin.Run('UnInstall', [name], 'plugins');
    }
};
