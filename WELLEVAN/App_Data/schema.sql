-- WELLEVAN blog database (SQLite, stands in for App_Data/blog.mdb).
-- Create with: sqlite3 blog.mdb < schema.sql

CREATE TABLE blog_Settings (
    set_name TEXT NOT NULL PRIMARY KEY,
    set_type SMALLINT,
    set_value0 INT,
    set_value1 TEXT
);

CREATE TABLE blog_Category (
    cat_id INTEGER PRIMARY KEY AUTOINCREMENT,
    cat_name TEXT,
    cat_order INT,
    cat_articleCount INT,
    cat_hidden BIT,
    cat_locked BIT
);

CREATE TABLE blog_Article (
    log_id INTEGER PRIMARY KEY AUTOINCREMENT,
    log_catID INT,
    log_title TEXT,
    log_authorID INT,
    log_author TEXT,
    log_editMark TEXT,
    log_trackbackURL TEXT,
    log_content0 TEXT,
    log_content1 TEXT,
    log_mode SMALLINT,
    log_locked BIT,
    log_selected BIT,
    log_ubbFlags TEXT,
    log_postTime DATETIME,
    log_ip TEXT,
    log_commentCount INT,
    log_viewCount INT,
    log_trackbackCount INT,
    log_istop BIT,
    log_enableRss BIT
);

CREATE TABLE blog_Comment (
    comm_id INTEGER PRIMARY KEY AUTOINCREMENT,
    log_id INT,
    comm_content TEXT,
    comm_authorID INT,
    comm_author TEXT,
    comm_editMark TEXT,
    comm_hidden BIT,
    comm_ubbFlags TEXT,
    comm_postTime DATETIME,
    comm_ip TEXT
);

CREATE TABLE Guestbook (
    gb_id INTEGER PRIMARY KEY AUTOINCREMENT,
    gb_username TEXT,
    gb_userID INT,
    gb_content TEXT,
    gb_editMark TEXT,
    gb_ubbFlags TEXT,
    gb_postTime DATETIME,
    gb_replyUsername TEXT,
    gb_reply TEXT,
    gb_replyTime DATETIME,
    gb_hidden BIT,
    gb_ip TEXT
);

CREATE TABLE blog_Trackback (
    tb_id INTEGER PRIMARY KEY AUTOINCREMENT,
    log_id INT,
    tb_url TEXT,
    tb_title TEXT,
    tb_blog TEXT,
    tb_excerpt TEXT,
    tb_time DATETIME,
    tb_ip TEXT
);

CREATE TABLE blog_Tag (
    log_id INT,
    tag_Name TEXT COLLATE NOCASE
);

CREATE TABLE blog_User (
    user_id INTEGER PRIMARY KEY AUTOINCREMENT,
    user_name TEXT COLLATE NOCASE,
    user_password TEXT,
    user_salt TEXT,
    user_groupID INT,
    user_gender INT,
    user_email TEXT,
    user_hideEmail BIT,
    user_homepage TEXT,
    user_articleCount INT,
    user_commentCount INT,
    user_lastVisit DATETIME,
    user_ip TEXT,
    user_hashKey TEXT
);

CREATE TABLE blog_UserGroup (
    group_id INTEGER PRIMARY KEY AUTOINCREMENT,
    group_name TEXT,
    group_rights TEXT
);

CREATE TABLE blog_WordFilter (
    wf_id INTEGER PRIMARY KEY AUTOINCREMENT,
    wf_mode TINYINT,
    wf_text TEXT,
    wf_replace TEXT,
    wf_regExp BIT
);

CREATE TABLE blog_Smilies (
    sm_id INTEGER PRIMARY KEY AUTOINCREMENT,
    sm_image TEXT,
    sm_code TEXT
);

CREATE TABLE blog_VisitorRecord (
    vr_id INTEGER PRIMARY KEY AUTOINCREMENT,
    vr_ip TEXT,
    vr_os TEXT,
    vr_browser TEXT,
    vr_time DATETIME,
    vr_referer TEXT,
    vr_target TEXT
);

CREATE TABLE blog_Widget (
    widgetID INTEGER PRIMARY KEY AUTOINCREMENT,
    widget_Name TEXT,
    widget_Title TEXT,
    widget_Hidden BIT,
    widget_Type INT,
    widget_Order INT,
    widget_Rate INT,
    widget_InstallTime DATETIME,
    widget_IsInstall BIT,
    widget_Content TEXT,
    widget_IsSystem BIT
);

CREATE TABLE blog_ExtensionLink (
    linkID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT,
    Url TEXT,
    Extensions TEXT,
    Type INT,
    orderID INT
);

CREATE TABLE blog_Link (
    link_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    link_Name TEXT,
    link_Url TEXT,
    link_Image TEXT,
    link_IsMain BIT,
    link_Order INT,
    link_IsArrow BIT
);

-- Access saved queries: the Jet replacement runs a command whose text is one of these names.
CREATE TABLE jet_SavedQueries (
    name TEXT PRIMARY KEY,
    sql TEXT NOT NULL
);

-- Settings: set_type 0 = number in set_value0, 1 = text in set_value1.
INSERT INTO blog_Settings (set_name, set_type, set_value0, set_value1) VALUES
('blogTitle', 1, 0, '我的博客'),
('blogDescription', 1, 0, '记录生活，分享心情'),
('baseURL', 1, 0, '/'),
('logoImage', 1, 0, '/styles/default/images/logo.gif'),
('blogWebMaster', 1, 0, 'admin'),
('blogWebMasterEmail', 1, 0, 'admin@example.com'),
('blogLanguage', 1, 0, 'zh-cn'),
('defaultViewMode', 1, 0, 'normal'),
('articlePerPageNormal', 0, 10, ''),
('articlePerPageList', 0, 20, ''),
('listEntryPerPage', 0, 20, ''),
('commentPerPage', 0, 10, ''),
('commentTimeOrder', 0, 1, ''),
('showTrackbackWithComment', 0, 1, ''),
('showTrackbackPosition', 0, 1, ''),
('recentArticleList', 0, 10, ''),
('recentCommentList', 0, 10, ''),
('enableDynamicCalendar', 0, 1, ''),
('enableContentAutoSplit', 0, 0, ''),
('contentAutoSplitChars', 0, 500, ''),
('enableRegister', 0, 1, ''),
('enableSecurityCode', 0, 0, ''),
('enableTrackbackIn', 0, 1, ''),
('enableTrackbackOut', 0, 1, ''),
('enableComment', 0, 1, ''),
('maxCommentLength', 0, 1000, ''),
('maxCommentURLCount', 0, 2, ''),
('enableGuestBook', 0, 1, ''),
('entryPerPageGuestBook', 0, 10, ''),
('styleSheet', 1, 0, '/styles/default/styles.css'),
('imageFolder', 1, 0, '/images/'),
('smiliesFolder', 1, 0, '/images/smilies/'),
('smiliesPerRow', 0, 8, ''),
('minPostDuration', 0, 0, ''),
('enableVisitorRecord', 0, 0, ''),
('maxVisitorRecord', 0, 100, ''),
('enableUpload', 0, 1, ''),
('uploadSize', 0, 1048576, ''),
('uploadPath', 1, 0, '/upload/'),
('uploadTypes', 1, 0, 'jpg,gif,png,bmp,zip,rar,txt'),
('foot', 1, 0, 'Copyright &copy; 我的博客 Powered by WELLEVAN'),
('announce', 1, 0, '欢迎光临我的博客！'),
('announceDate', 1, 0, '2026-12-13 00:00:00'),
('announceShow', 0, 1, ''),
('links', 1, 0, '<a href="/">首页</a>'),
('counterArticle', 0, 0, ''),
('counterComment', 0, 0, ''),
('counterUser', 0, 1, ''),
('counterVisitor', 0, 0, ''),
('counterTrackback', 0, 0, '');

-- User groups. group_rights: one digit each for view, post, edit, delete, upload.
INSERT INTO blog_UserGroup (group_id, group_name, group_rights) VALUES
(1, '管理员', '33333'),
(2, '游客', '11000'),
(3, '普通用户', '12111'),
(4, '高级用户', '22111');

-- Administrator: name admin, password admin (uppercase hex SHA1 of the UTF-8 bytes, no salt).
INSERT INTO blog_User (user_name, user_password, user_salt, user_groupID, user_gender, user_email, user_hideEmail,
    user_homepage, user_articleCount, user_commentCount, user_lastVisit, user_ip) VALUES
('admin', 'D033E22AE348AEB5660FC2140AEC35850C4DA997', '', 1, 0, 'admin@example.com', 1,
    '', 0, 0, '2026-12-13 00:00:00', '127.0.0.1');

INSERT INTO blog_Category (cat_name, cat_order, cat_articleCount, cat_hidden, cat_locked) VALUES
('默认分类', 1, 0, 0, 0);

INSERT INTO jet_SavedQueries (name, sql) VALUES
('GetAllArticleByMonth',
 'SELECT * FROM blog_Article WHERE CAST(strftime(''%Y'', log_postTime) AS INTEGER) = ? AND CAST(strftime(''%m'', log_postTime) AS INTEGER) = ? ORDER BY log_postTime DESC'),
('UpdateComment',
 'UPDATE blog_Comment SET log_id = @logID, comm_content = @content, comm_authorID = @authorID, comm_author = @author, comm_editMark = @editMark, comm_hidden = @hidden, comm_ubbFlags = @ubbFlags, comm_postTime = @postTime, comm_ip = @ip WHERE comm_id = @commID'),
('GetAllGuestBookByPage2000',
 'SELECT * FROM Guestbook WHERE gb_id <= (SELECT min(gb_id) FROM (SELECT gb_id FROM Guestbook ORDER BY gb_id DESC LIMIT @startIndex)) ORDER BY gb_id DESC LIMIT @pageSize; SELECT COUNT(gb_id) AS TotalRecords FROM Guestbook');
