-- SQL Server default rows (script 2 of 3): the same rows as App_Data/schema.sql, except the administrator.

-- Settings: set_type 0 = number in set_value0, 1 = text in set_value1.
INSERT INTO blog_Settings (set_name, set_type, set_value0, set_value1) VALUES
('blogTitle', 1, 0, N'我的博客'),
('blogDescription', 1, 0, N'记录生活，分享心情'),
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
('foot', 1, 0, N'Copyright &copy; 我的博客 Powered by WELLEVAN'),
('announce', 1, 0, N'欢迎光临我的博客！'),
('announceDate', 1, 0, '2026-12-13 00:00:00'),
('announceShow', 0, 1, ''),
('links', 1, 0, N'<a href="/">首页</a>'),
('counterArticle', 0, 0, ''),
('counterComment', 0, 0, ''),
('counterUser', 0, 0, ''),
('counterVisitor', 0, 0, ''),
('counterTrackback', 0, 0, '');

-- User groups. group_rights: one digit each for view, post, edit, delete, upload.
SET IDENTITY_INSERT [dbo].[blog_UserGroup] ON
INSERT INTO blog_UserGroup (group_id, group_name, group_rights) VALUES
(1, N'管理员', '33333'),
(2, N'游客', '11000'),
(3, N'普通用户', '12111'),
(4, N'高级用户', '22111');
SET IDENTITY_INSERT [dbo].[blog_UserGroup] OFF

-- No administrator here: InitBlog adds the one entered in the install form (and counts it in counterUser).

INSERT INTO blog_Category (cat_name, cat_order, cat_articleCount, cat_hidden, cat_locked) VALUES
(N'默认分类', 1, 0, 0, 0);
GO
