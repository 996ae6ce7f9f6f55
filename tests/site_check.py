#!/usr/bin/env python3
"""Site check: starts the site with the README's start command, walks the jobs over HTTP as a browser
would (pages, postbacks, callbacks), fails on an error status, an ASP.NET error page or missing
content, and stops the site."""
import html, http.cookiejar, os, re, subprocess, sys, time, urllib.error, urllib.parse, urllib.request
import xml.dom.minidom

BASE = 'http://127.0.0.1:8080'
ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
passed, failed = 0, 0


class Browser:
    def __init__(self):
        self.opener = urllib.request.build_opener(urllib.request.HTTPCookieProcessor(http.cookiejar.CookieJar()))

    def request(self, path, data=None):
        body = urllib.parse.urlencode(data, doseq=True).encode() if data is not None else None
        try:
            with self.opener.open(BASE + path, body, timeout=180) as r:
                return r.status, r.read().decode('utf-8', 'replace')
        except urllib.error.HTTPError as e:
            return e.code, e.read().decode('utf-8', 'replace')

    def call(self, command, *params, host='/Blog/ajaxpage.aspx', query='', form=None):
        """A callback as js/WELLEVAN.js sends it."""
        data = [('WELLEVAN_CallBackID', 'admin' if host.startswith('/Admin') else 'ajax'),
                ('WELLEVAN_CallBackParam', command)] + [('WELLEVAN_CallBackParam', p) for p in params]
        return self.request(host + ('?' + query if query else ''), data + list((form or {}).items()))

    def postback(self, path, fields, button):
        """Loads a page and posts its server form back with some fields changed and a button pressed."""
        status, page = self.request(path)
        data = {}
        for tag in re.findall(r'<input[^>]*>', page):
            name, value, kind = (re.search(r'%s="([^"]*)"' % a, tag) for a in ('name', 'value', 'type'))
            kind = kind.group(1) if kind else 'text'
            if name and kind in ('checkbox', 'radio') and 'checked' in tag:
                data[html.unescape(name.group(1))] = html.unescape(value.group(1)) if value else 'on'
            elif name and kind not in ('submit', 'button', 'checkbox', 'radio', 'image', 'file'):
                data[html.unescape(name.group(1))] = html.unescape(value.group(1)) if value else ''
        for name, options in re.findall(r'<select name="([^"]*)"[^>]*>(.*?)</select>', page, re.S):
            chosen = re.search(r'selected="selected" value="([^"]*)"', options) or re.search(r'value="([^"]*)"', options)
            if chosen:
                data[html.unescape(name)] = html.unescape(chosen.group(1))
        for name, text in re.findall(r'<textarea[^>]*name="([^"]*)"[^>]*>(.*?)</textarea>', page, re.S):
            data[html.unescape(name)] = html.unescape(text)
        for key, value in fields.items():
            data[next((n for n in data if n.endswith('$' + key)), key)] = value
        data[button] = 'submit'
        return self.request(path, data)


def field_values(page, cls):
    """What Admin/default.aspx's AdminForm.list(cls) collects: each field of that class, in order."""
    values = []
    pattern = r'(<input[^>]*class="%s"[^>]*>)()|(<textarea[^>]*class="%s"[^>]*>)(.*?)</textarea>|(<select[^>]*class="%s"[^>]*>)(.*?)</select>'
    for match in re.findall(pattern % (cls, cls, cls), page, re.S):
        tag, inner = next((match[i], match[i + 1]) for i in (0, 2, 4) if match[i])
        if 'type="checkbox"' in tag:
            values.append('true' if 'checked' in tag else 'false')
        elif tag.startswith('<input'):
            value = re.search(r'value="([^"]*)"', tag)
            values.append(html.unescape(value.group(1)) if value else '')
        elif tag.startswith('<select'):
            chosen = re.search(r'selected="selected"[^>]*value="([^"]*)"|value="([^"]*)"[^>]*selected', inner) or re.search(r'value="([^"]*)"', inner)
            values.append(html.unescape(next(g for g in chosen.groups() if g is not None)) if chosen else '')
        else:
            values.append(html.unescape(inner))
    return values


def esc(value):
    """AdminForm.esc: a comma or % inside a value is sent as %2C or %25."""
    return value.replace('%', '%25').replace(',', '%2C')


def admin_save(browser, command, view, classes, new_row):
    """AdminForm.save: one CSV parameter per column of the grid, then the new row."""
    page = browser.call(view, host='/Admin/ajaxpage.aspx')[1]
    return browser.call(command, *([','.join(map(esc, field_values(page, c))) for c in classes] + [new_row]), host='/Admin/ajaxpage.aspx')


def check(name, result, *expected, absent=(), refused=False):
    """refused: the site must answer with an error (a callback's 500 with its message, or an error page)."""
    global passed, failed
    status, text = result
    error = (status < 400) if refused else (status >= 400 or re.search(r'Server Error in|Exception Details|<title>Error', text))
    missing = [e for e in expected if e not in text] + [a for a in absent if a in text]
    if error or missing:
        failed += 1
        detail = re.search(r'(Exception Details|exceptionMessage")[^\n]*\n?[^\n]*', text)
        print('FAIL %s: status %d, missing %s %s' % (name, status, missing, detail.group(0)[:300] if detail else text[:200]))
    else:
        passed += 1
    return text


def main():
    guest, admin = Browser(), Browser()
    stamp = str(int(time.time()))
    title, word = 'Site check article ' + stamp, 'word' + stamp

    # Reading as a guest
    check('home page', guest.request('/default.aspx'), '我的博客', 'WELLEVANPage.TagCloud()', 'href="/feed.aspx"', 'href="/feed.aspx?cat=1"')
    for image in ('logo', 'icon_edit', 'icon_del', 'icon_quote', 'icon_quote_author', 'icon_lock', 'icon_star', 'icon_trackback', 'icon_media'):
        check('image ' + image, guest.request('/styles/default/images/%s.gif' % image), 'GIF89a' if image == 'logo' else 'GIF89a\x10\x00\x10\x00')
    check('guest refused admin command', guest.call('settings', host='/Admin/ajaxpage.aspx'), absent=('博客标题',))
    check('guest refused article form', guest.request('/articleManage.aspx'), absent=('log_title',))
    check('wrong password refused', guest.call('validateUser', form={'user': 'admin', 'password': 'wrong', 'scode': '', 'cookiesDay': '0'}), absent=('True',))

    # Log in and post an article
    check('admin login', admin.call('validateUser', form={'user': 'admin', 'password': 'admin', 'scode': '', 'cookiesDay': '0'}), 'True')
    check('tag cloud before the post', guest.call('tagcloud'), absent=('tag' + stamp,))
    check('empty title refused', admin.postback('/articleManage.aspx', {'log_title': '', 'richTextEditor': 'x'}, 'ctl00$ContentPlaceHolder$article1$ResourceButton1'), '标题长度在1-255之间', refused=True)
    check('post article', admin.postback('/articleManage.aspx', {'log_title': title, 'richTextEditor': '<p>Body ' + word + '</p>', 'log_tag': 'tag' + stamp},
                                         'ctl00$ContentPlaceHolder$article1$ResourceButton1'))
    check('tag cloud follows the post', Browser().call('tagcloud'), 'tag%s</a>(1)' % stamp)
    home = check('article on home page', guest.request('/default.aspx'), title)
    check('article list after a postback', guest.postback('/default.aspx', {}, '__EVENTARGUMENT'), '">%s</a></h4>' % title)
    art = re.search(r'article(?:\.aspx\?id=|/)(\d+)[^<]*' + re.escape(title), home) or re.search(r'ArticleContent\((\d+)\)[^<]*' + re.escape(title), home)
    art_id = art.group(1) if art else '1'
    check('article page', guest.request('/article.aspx?id=' + art_id), title, 'Body ' + word)
    check('friendly article url', guest.request('/article/%s.aspx' % art_id), title)
    check('missing article', guest.request('/article.aspx?id=999999'), '日志不存在')
    check('category list', guest.request('/category/1.aspx'), title, '/article/%s.aspx">永久链接' % art_id, 'TrackBackCall(%s)">引用:0</a> | 浏览:2' % art_id)
    check('search by body word', guest.call('articleList', query='q=' + word), title)
    check('tag list', guest.call('articleList', query='tag=tag' + stamp), title)
    check('archive month', guest.call('articleList', query='date=' + time.strftime('%Y-%m')), title)
    check('archive year', guest.call('articleList', query='date=' + time.strftime('%Y')), title)
    check('archive day', guest.call('articleList', query='date=' + time.strftime('%Y-%m-%d')), title)
    check('other month empty', guest.call('articleList', query='date=2001-01'), absent=(title,))
    check('author list', guest.call('articleList', query='user=1'), title)
    check('selected list', guest.call('articleList', query='selected=true'))
    check('list view mode', guest.request('/default.aspx?mode=list'), title)
    visitor = Browser()
    select = re.search(r'<select name="([^"]*SkinDropDownList1)"', visitor.request('/default.aspx')[1]).group(1)
    check('switch skin', visitor.postback('/default.aspx', {'__EVENTTARGET': select, 'SkinDropDownList1': 'styles/evergreen/styles.css'}, 'x'), 'evergreen/styles.css')
    check('skin kept', visitor.request('/default.aspx'), '/styles/evergreen/styles.css')
    check('single article callback', guest.call('singleArticle', query='ID=' + art_id), title)

    # Comments, guestbook, trackbacks, feeds
    check('add comment', guest.call('addcomment', form={'name': 'guest' + stamp, 'message': 'Comment ' + stamp + ' [swf]/x.swf[/swf]', 'scode': '', 'logID': art_id}))
    check('empty comment refused', guest.call('addcomment', form={'name': 'g', 'message': '', 'scode': '', 'logID': art_id}), '请填写内容', refused=True)
    check('comment on article', guest.request('/article.aspx?id=' + art_id), 'Comment ' + stamp, 'src="/styles/default/images/icon_media.gif"')
    check('all comments', guest.call('commentlist'), 'Comment ' + stamp)
    check('article comments', guest.call('articleCommentList', query='ID=' + art_id), 'Comment ' + stamp)
    check('sign guestbook', guest.call('addGuestBook', form={'name': 'guest' + stamp, 'message': 'Guestbook ' + stamp, 'scode': ''}))
    check('guestbook page', guest.request('/gbook.aspx'), 'Guestbook ' + stamp)
    check('guestbook callback', guest.call('guestbooklist'), 'Guestbook ' + stamp)
    gb_edit = '/gbook.aspx?' + html.unescape(re.search(r'gbook\.aspx\?(act=edit&amp;id=\d+)(?:(?!act=edit).)*Guestbook ' + stamp, admin.request('/gbook.aspx')[1], re.S).group(1))
    check('edit guestbook entry', admin.postback(gb_edit, {'message': 'Guestbook %s edited' % stamp}, re.search(r'name="([^"]*btnSubmit)"', admin.request(gb_edit)[1]).group(1)), '更新留言成功')
    check('edited guestbook entry', guest.request('/gbook.aspx'), 'Guestbook %s edited' % stamp)
    check('newest guestbook entry in panel', guest.call('panelGuestBook'), 'Guestbook %s edited' % stamp, 'href="/gbook.aspx"')
    check('trackback ping', guest.request('/trackback.aspx?id=' + art_id, {'url': 'http://127.0.0.1/' + stamp, 'title': 'Ping ' + stamp, 'blog_name': 'b', 'excerpt': 'e'}), '<error>0</error>')
    check('duplicate trackback refused', guest.request('/trackback.aspx?id=' + art_id, {'url': 'http://127.0.0.1/' + stamp, 'title': 'Ping ' + stamp, 'blog_name': 'b', 'excerpt': 'e'}), '<error>1</error><message>Trackback is already saved')
    check('trackback list', guest.call('trackbacklist', query='id=' + art_id), 'Ping ' + stamp, 'href="http://127.0.0.1/%s"' % stamp, 'href="/article/%s.aspx"' % art_id, 'src="/styles/default/images/icon_trackback.gif"')
    time.sleep(1)  # neighbours go by post time, to the second: the next article must come a second later
    check('post article with trackback', admin.postback('/articleManage.aspx', {'log_title': 'Pinger ' + stamp, 'richTextEditor': 'Pinging',
        'log_trackbackurl': BASE + '/trackback.aspx?id=' + art_id}, 'ctl00$ContentPlaceHolder$article1$ResourceButton1'))
    check('trackback sent on posting', guest.call('trackbacklist', query='id=' + art_id), 'Pinger ' + stamp)
    check('next article link', guest.request('/article.aspx?id=' + art_id), 'class="next-article"')
    for feed in ('/feed.aspx', '/feed.aspx?cat=1', '/feed.aspx?q=comment&id=' + art_id):
        xml.dom.minidom.parseString(check('feed ' + feed, guest.request(feed), '<rss').encode())
    check('site feed lists the article', guest.request('/feed.aspx'), title)

    # Users
    name = 'user' + stamp
    check('passwords that differ refused', Browser().call('registerUser', form={'username': name, 'password': 'pw' + stamp, 'repassword': 'other', 'gender': '1', 'email': name + '@example.com', 'hideemail': 'true', 'homepage': '', 'scode': ''}), '密码不匹配', refused=True)
    check('register', guest.call('registerUser', form={'username': name, 'password': 'pw' + stamp, 'repassword': 'pw' + stamp, 'gender': '1', 'email': name + '@example.com', 'hideemail': 'true', 'homepage': '', 'scode': ''}))
    check('name taken refused', Browser().call('registerUser', form={'username': name, 'password': 'x', 'gender': '1', 'email': 'x@example.com', 'hideemail': 'true', 'homepage': '', 'scode': ''}), '此用户已存在', refused=True)
    check('user list', guest.call('userlist'), 'admin')
    last = max([1] + [int(n) for n in re.findall(r"ListCall\('userlist','(\d+)'\)", html.unescape(guest.call('userlist')[1]))])
    member_id = re.search(r'detail\((\d+)\)">' + name, check('user list last page', guest.call('userlist', query='page=%d' % last), name)).group(1)
    check('user profile', guest.call('userDetails', query='id=1'), 'admin')
    check('profile edit form', admin.call('userDetails', query='id=1&act=edit'), 'src="/styles/default/images/icon_del.gif"')
    member = Browser()
    check('member login', member.call('validateUser', form={'user': name, 'password': 'pw' + stamp, 'scode': '', 'cookiesDay': '0'}), 'True')
    check('member box', member.call('panelUser'), name)
    check('edit own profile', member.call('updateUser', form={'userID': member_id, 'groupID': '3', 'password': '', 'gender': '2',
        'email': name + '@example.com', 'hideemail': 'false', 'homepage': 'http://127.0.0.1/?a=1&b=' + stamp}))
    check('profile shows the edit', guest.call('userDetails', query='id=' + member_id), 'http://127.0.0.1/?a=1&amp;b=' + stamp)
    check('empty password box keeps the password', Browser().call('validateUser', form={'user': name, 'password': 'pw' + stamp, 'scode': '', 'cookiesDay': '0'}), 'True')
    check('admin moves user to group 4', admin.call('updateUser', form={'userID': member_id, 'groupID': '4', 'password': '', 'gender': '2', 'email': name + '@example.com', 'hideemail': 'false', 'homepage': ''}))
    check('profile shows the new group', guest.call('userDetails', query='id=' + member_id), '高级用户')
    check('member refused editing admin', member.call('updateUser', form={'userID': '1', 'groupID': '3', 'password': 'x', 'gender': '0',
        'email': 'x@example.com', 'hideemail': 'true', 'homepage': ''}), refused=True)
    check('member refused admin command', member.call('settings', host='/Admin/ajaxpage.aspx'), '没有权限', refused=True)
    for path in ('/login.aspx', '/MarkCode.aspx', '/Blog/Upload.aspx', '/Blog/Install/Default.aspx', '/Blog/Install/step2.aspx'):
        check('page ' + path, admin.request(path))
    check('install with no server', guest.postback('/Blog/Install/step2.aspx', {'dataSource': '127.0.0.1,1'}, 'install'), '安装失败：')
    for command in ('panelCategory', 'panelArticle', 'panelComment', 'panelArchive', 'panelGuestBook', 'panelLink',
                    'panelStats', 'panelUser', 'tagcloud', 'visitors', 'registerView'):
        check('callback ' + command, guest.call(command))

    # Administration
    check('admin page', admin.request('/Admin/default.aspx'), 'adminContent', "WELLEVANPage.ID = 'admin'")
    for command in ('message', 'settings', 'categoryContent', 'group', 'smile', 'wordFilter', 'database', 'attachments',
                    'announce', 'linkContent', 'misc', 'widget', 'extensionLink', 'plugins', 'comment', 'theme',
                    'articleList', 'userlist', 'resync_g', 'resync_c', 'resync_a', 'resync_u', 'clearCache'):
        check('admin ' + command, admin.call(command, host='/Admin/ajaxpage.aspx'))
    check('announcement', admin.call('updateAnnounce', '1', 'Notice ' + stamp, host='/Admin/ajaxpage.aspx'))
    check('announcement shown', guest.request('/default.aspx'), '<span style="font-family:Georgia;">Notice ' + stamp)
    check('close site', admin.call('closedSite', host='/Admin/ajaxpage.aspx'))
    check('closed to guests', guest.request('/default.aspx'), '网站已经关闭')
    check('open to admin', admin.request('/default.aspx'), title)
    check('reopen site', admin.call('openSite', host='/Admin/ajaxpage.aspx'))
    check('reopened', guest.request('/default.aspx'), title)
    settings = field_values(admin.call('settings', host='/Admin/ajaxpage.aspx')[1], 'setting')
    check('save settings', admin.call('updateSettings', *(['Title ' + stamp] + settings[1:8] + ['1'] + settings[9:]), host='/Admin/ajaxpage.aspx'))
    check('saved title on home page', guest.request('/default.aspx'), 'Title ' + stamp)
    reader = Browser()
    check('home list page 1', reader.call('articleList', query='page=1'), 'Pinger ' + stamp, absent=(title,))
    check('home list page 2 has the older article', reader.call('articleList', query='page=2'), title, absent=('Pinger ' + stamp,))
    check('check code on', admin.call('updateSettings', *(settings[:21] + ['1'] + settings[22:]), host='/Admin/ajaxpage.aspx'))
    check('wrong check code refused', guest.call('addcomment', form={'name': 'g', 'message': 'm', 'scode': 'wrong', 'logID': art_id}), '验证码错误', refused=True)
    box = Browser()
    check('wrong check code in the login box', box.postback('/default.aspx', {'__EVENTTARGET': 'ctl00$panelUser1$Login', 'username': 'admin', 'password': 'admin', 'scode': 'wrong'}, 'x'), '验证码错误')
    check('still signed out', box.call('panelUser'), absent=('欢迎你',))
    check('restore settings', admin.call('updateSettings', *settings, host='/Admin/ajaxpage.aspx'))
    grids = [('saveCategory', 'categoryContent', ['cat_id', 'cat_name', 'cat_hidden', 'cat_locked', 'cat_order'], 'Cat%s,false,false,9'),
             ('updateUserGroup', 'group', None, 'Grp%s,11000'),
             ('savesmile', 'smile', ['sm_id', 'sm_image', 'sm_code'], ':s%s:,/images/smilies/1.gif'),
             ('saveWordFilter', 'wordFilter', ['wf_id', 'wf_text', 'wf_replace', 'wf_regexp', 'wf_mode'], 'Bad%s,Good,false,1'),
             ('saveWidget', 'widget', ['w_id', 'w_hidden', 'w_type', 'w_title', 'w_name', 'w_order'], 'false,1,Wid%s,W,9'),
             ('saveExtensionLink', 'extensionLink', ['el_id', 'el_name', 'el_url', 'el_ext', 'el_order'], 'Ext%s,/gbook.aspx,,9')]
    for command, view, classes, row in grids:
        if classes is None:
            page = admin.call(view, host='/Admin/ajaxpage.aspx')[1]
            rights = [''.join(r) for r in zip(*(field_values(page, 'grp_' + n) for n in ('view', 'post', 'edit', 'delete', 'upload')))]
            result = admin.call(command, ','.join(field_values(page, 'grp_id')), ','.join(map(esc, field_values(page, 'grp_name'))), ','.join(rights), row % stamp, host='/Admin/ajaxpage.aspx')
        else:
            result = admin_save(admin, command, view, classes, row % stamp)
        check('admin ' + command, result)
        check('admin %s shows the new row' % command, admin.call(view, host='/Admin/ajaxpage.aspx'), row.split(',')[0].replace(',', '') % stamp if '%s' in row.split(',')[0] else row.split(',')[2] % stamp)
    check('new category in sidebar', guest.call('panelCategory'), 'Cat' + stamp)
    new_cat = re.search(r'cat_id" value="(\d+)"[^\n]*\n<td><input type="text" class="cat_name" value="Cat' + stamp, admin.call('categoryContent', host='/Admin/ajaxpage.aspx')[1]).group(1)
    check('post in new category', admin.postback('/articleManage.aspx', {'log_title': 'InCat %s <b>' % stamp, 'richTextEditor': 'x', 'CategoryDropDownList1': new_cat}, 'ctl00$ContentPlaceHolder$article1$ResourceButton1'))
    incat = re.search(r'/article/(\d+)\.aspx"[^>]*title="InCat ' + stamp, check('quoted title in recent articles', guest.call('panelArticle'), 'InCat %s &lt;b' % stamp)).group(1)
    guest.request('/trackback.aspx?id=' + incat, {'url': 'http://127.0.0.1/in' + stamp, 'title': 'In', 'blog_name': 'b', 'excerpt': 'e'})
    check('quoted title in trackback list', guest.call('trackbacklist', query='id=' + incat), 'InCat %s &lt;b' % stamp)
    check('delete category with articles', admin.call('deleteCategory', new_cat, host='/Admin/ajaxpage.aspx'))
    check('home page after category delete', guest.request('/default.aspx'), title, absent=('InCat ' + stamp,))
    check('extension link in header', guest.request('/default.aspx'), 'Ext' + stamp)
    links = open('WELLEVAN/App_Data/Links.xml', 'rb').read()
    check('save menu link', admin.call('updateLink', '<a href="/gbook.aspx">Menu%s</a>' % stamp, '<ul></ul>', host='/Admin/ajaxpage.aspx'))
    check('menu link in header', guest.request('/default.aspx'), 'Menu' + stamp)
    open('WELLEVAN/App_Data/Links.xml', 'wb').write(links)
    check('word filter on comments', guest.call('addcomment', form={'name': 'g' + stamp, 'message': 'a Bad%s b' % stamp, 'scode': '', 'logID': art_id}))
    check('filtered comment', guest.call('commentlist'), absent=('Bad' + stamp,))
    check('install plugin', admin.call('Install', 'TestPlugin', host='/Admin/ajaxpage.aspx'))
    check('plugin installed', admin.call('plugins', host='/Admin/ajaxpage.aspx'), "AdminPlugin.UnInstall('TestPlugin')")
    check('uninstall plugin', admin.call('UnInstall', 'TestPlugin', host='/Admin/ajaxpage.aspx'))
    check('plugin uninstalled', admin.call('plugins', host='/Admin/ajaxpage.aspx'), "AdminPlugin.Install('TestPlugin')")
    check('change theme', admin.call('changeTheme', host='/Admin/ajaxpage.aspx', form={'themeName': 'evergreen'}))
    check('theme on home page', guest.request('/default.aspx'), 'evergreen/styles.css')
    check('theme in use preselected', admin.call('theme', host='/Admin/ajaxpage.aspx'), '<option value="evergreen" selected="selected">')
    check('theme back', admin.call('changeTheme', host='/Admin/ajaxpage.aspx', form={'themeName': 'default'}), absent=('evergreen',))

    # Database backup and restore, article edit and delete, comment and guestbook deletes
    backup = re.search(r"AdminDataBase\.restore\('([^']*)'\)", check('backup', admin.call('database', host='/Admin/ajaxpage.aspx', query='action=backup'), '.bak'))
    pinger = re.search(r'article(?:\.aspx\?id=|/)(\d+)[^<]*Pinger ' + stamp, guest.request('/default.aspx')[1])
    check('tag cloud before the edit', Browser().call('tagcloud'), absent=('ping' + stamp,))
    os.chmod(os.path.join(ROOT, 'run', 'tmp'), 0o700)  # as in a checkout nginx's worker can't enter: a long postback stays in memory
    check('edit article', admin.postback('/articleManage.aspx?act=edit&id=' + pinger.group(1), {'log_title': 'Edited ' + stamp, 'richTextEditor': 'Long ' * 5000, 'log_tag': 'ping' + stamp}, 'ctl00$ContentPlaceHolder$article1$ResourceButton1'))
    os.chmod(os.path.join(ROOT, 'run', 'tmp'), 0o755)
    check('tag cloud follows the edit', Browser().call('tagcloud'), 'ping%s</a>(1)' % stamp)
    check('edited article', guest.request('/article.aspx?id=' + pinger.group(1)), 'Edited ' + stamp)
    check('guest refused delete', guest.request('/articleManage.aspx?act=delete&id=' + pinger.group(1)))
    check('delete article', admin.request('/articleManage.aspx?act=delete&id=' + pinger.group(1)))
    check('deleted article gone', guest.request('/default.aspx'), title, absent=('Edited ' + stamp,))
    check('tag cloud follows the delete', Browser().call('tagcloud'), absent=('ping' + stamp,))
    check('restore backup', admin.call('database', host='/Admin/ajaxpage.aspx', query='action=restore&file=' + backup.group(1)))
    check('restored article back', guest.request('/default.aspx'), 'Pinger ' + stamp)
    check('delete backup', admin.call('database', host='/Admin/ajaxpage.aspx', query='action=delete&file=' + backup.group(1)), absent=(backup.group(1),))
    comments = check('admin comments', admin.call('comment', host='/Admin/ajaxpage.aspx'), 'Comment ' + stamp)
    comm_id = re.search(r'value="(\d+)"[^>]*/>[^<]*(?:<[^>]*>[^<]*){0,12}Comment ' + stamp, comments) or re.search(r'com_select" value="(\d+)"', comments)
    check('delete comment', admin.call('deleteComment', host='/Admin/ajaxpage.aspx', form={'id': comm_id.group(1)}))
    check('comment gone', guest.call('commentlist'), absent=('Comment ' + stamp,))
    gb = re.search(r'DeleteGuestBook\((\d+)\)(?:(?!DeleteGuestBook).)*Guestbook ' + stamp, admin.call('guestbooklist')[1], re.S)
    check('guest refused guestbook delete', guest.call('deleteGuestBook', form={'id': gb.group(1)}), refused=True)
    check('delete guestbook entry', admin.call('deleteGuestBook', form={'id': gb.group(1)}))
    check('guestbook entry gone', guest.call('guestbooklist'), absent=('Guestbook ' + stamp,))

    # Upload and attachments
    boundary = 'site-check-' + stamp
    check('upload link on article form', admin.request('/articleManage.aspx'), 'href="/Blog/Upload.aspx"')
    form = admin.request('/Blog/Upload.aspx')[1]
    hidden = dict((html.unescape(n), html.unescape(v)) for n, v in re.findall(r'<input type="hidden" name="([^"]*)" id="[^"]*" value="([^"]*)"', form))
    parts = [('--%s\r\nContent-Disposition: form-data; name="%s"\r\n\r\n%s\r\n' % (boundary, n, v)).encode() for n, v in list(hidden.items()) + [('Button2', 'upload')]]
    parts.append(('--%s\r\nContent-Disposition: form-data; name="uploadFile"; filename="up%s\'s.txt"\r\nContent-Type: text/plain\r\n\r\nuploaded %s\r\n--%s--\r\n' % (boundary, stamp, stamp, boundary)).encode())
    upload = urllib.request.Request(BASE + '/Blog/Upload.aspx', b''.join(parts), {'Content-Type': 'multipart/form-data; boundary=' + boundary})
    with admin.opener.open(upload, timeout=180) as r:
        check('upload', (r.status, r.read().decode('utf-8', 'replace')), '文件已成功上传')
    with guest.opener.open(urllib.request.Request(BASE + '/Blog/Upload.aspx?s=1', upload.data.replace(b'.txt"', b'.doc"'), upload.headers), timeout=180) as r:
        check('upload query keeps the allowed types', (r.status, r.read().decode('utf-8', 'replace')), '文件格式不符合')
    check('uploaded file served', guest.request('/upload/up%s%%27s.txt' % stamp), 'uploaded ' + stamp)
    check('attachments list', admin.call('attachments', host='/Admin/ajaxpage.aspx'), "DeleteFile('/up%s\\u0027s.txt')" % stamp)
    check('delete attachment', admin.call('attachments', host='/Admin/ajaxpage.aspx', query='file=/up%s%%27s.txt' % stamp), absent=('up%s' % stamp,))

    tb_id = re.search(r'DeleteTrackBack\((\d+)\)', admin.call('trackbacklist', query='id=' + art_id)[1]).group(1)
    check('guest refused trackback delete', guest.call('deleteTrackBack', form={'id': tb_id}), '没有权限', refused=True)
    check('delete trackback', admin.call('deleteTrackBack', form={'id': tb_id}))
    check('delete user', admin.call('deleteUser', form={'id': member_id}))
    check('deleted user gone', guest.call('userlist', query='page=%d' % last), absent=(name,))

    # Comment edit (comment.aspx postback) and login through login.aspx
    edit = Browser()
    check('login page', edit.postback('/login.aspx', {'username': 'admin', 'password': 'admin'}, 'ctl00$ContentPlaceHolder$agree'))
    check('signed in by login page', edit.call('panelUser'), 'admin')
    comm = re.search(r'EditComment\((\d+),(\d+)\)', edit.call('commentlist')[1])
    path = '/comment.aspx?act=edit&id=%s&logid=%s' % comm.groups()
    button = re.search(r'name="([^"]*btnSubmit)"', edit.request(path)[1]).group(1)
    check('edit comment', edit.postback(path, {'message': 'Changed ' + stamp}, button))
    check('edited comment', edit.request(path), 'Changed ' + stamp)
    check('edited comment in cached list', edit.call('commentlist'), 'Changed ' + stamp)

    check('logout', admin.request('/login.aspx?act=logout'))
    check('guest box after logout', admin.call('panelUser'), absent=('admin',))


if __name__ == '__main__':
    os.chdir(ROOT)
    if subprocess.call(['bash', 'run.sh', 'start']) != 0:
        subprocess.call(['bash', 'run.sh', 'stop'])
        sys.exit(1)
    try:
        main()
    except Exception as e:
        failed += 1
        print('FAIL site check stopped: %r' % e)
    finally:
        subprocess.call(['bash', 'run.sh', 'stop'])
    print('site-check: %d passed, %d failed' % (passed, failed))
    sys.exit(1 if failed else 0)
