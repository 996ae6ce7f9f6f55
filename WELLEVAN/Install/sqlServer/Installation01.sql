-- SQL Server schema for the blog (MSSQLInstallProvider, script 1 of 3): the same tables as App_Data/schema.sql.

CREATE TABLE [dbo].[blog_Settings] (
    [set_name] nvarchar(255) NOT NULL PRIMARY KEY,
    [set_type] smallint NULL,
    [set_value0] int NULL,
    [set_value1] nvarchar(max) NULL
)
GO
CREATE TABLE [dbo].[blog_Category] (
    [cat_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [cat_name] nvarchar(max) NULL,
    [cat_order] int NULL,
    [cat_articleCount] int NULL,
    [cat_hidden] bit NULL,
    [cat_locked] bit NULL
)
GO
CREATE TABLE [dbo].[blog_Article] (
    [log_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [log_catID] int NULL,
    [log_title] nvarchar(max) NULL,
    [log_authorID] int NULL,
    [log_author] nvarchar(max) NULL,
    [log_editMark] nvarchar(max) NULL,
    [log_trackbackURL] nvarchar(max) NULL,
    [log_content0] nvarchar(max) NULL,
    [log_content1] nvarchar(max) NULL,
    [log_mode] smallint NULL,
    [log_locked] bit NULL,
    [log_selected] bit NULL,
    [log_ubbFlags] nvarchar(max) NULL,
    [log_postTime] datetime NULL,
    [log_ip] nvarchar(max) NULL,
    [log_commentCount] int NULL,
    [log_viewCount] int NULL,
    [log_trackbackCount] int NULL,
    [log_istop] bit NULL,
    [log_enableRss] bit NULL
)
GO
CREATE TABLE [dbo].[blog_Comment] (
    [comm_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [log_id] int NULL,
    [comm_content] nvarchar(max) NULL,
    [comm_authorID] int NULL,
    [comm_author] nvarchar(max) NULL,
    [comm_editMark] nvarchar(max) NULL,
    [comm_hidden] bit NULL,
    [comm_ubbFlags] nvarchar(max) NULL,
    [comm_postTime] datetime NULL,
    [comm_ip] nvarchar(max) NULL
)
GO
CREATE TABLE [dbo].[Guestbook] (
    [gb_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [gb_username] nvarchar(max) NULL,
    [gb_userID] int NULL,
    [gb_content] nvarchar(max) NULL,
    [gb_editMark] nvarchar(max) NULL,
    [gb_ubbFlags] nvarchar(max) NULL,
    [gb_postTime] datetime NULL,
    [gb_replyUsername] nvarchar(max) NULL,
    [gb_reply] nvarchar(max) NULL,
    [gb_replyTime] datetime NULL,
    [gb_hidden] bit NULL,
    [gb_ip] nvarchar(max) NULL
)
GO
CREATE TABLE [dbo].[blog_Trackback] (
    [tb_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [log_id] int NULL,
    [tb_url] nvarchar(max) NULL,
    [tb_title] nvarchar(max) NULL,
    [tb_blog] nvarchar(max) NULL,
    [tb_excerpt] nvarchar(max) NULL,
    [tb_time] datetime NULL,
    [tb_ip] nvarchar(max) NULL
)
GO
CREATE TABLE [dbo].[blog_Tag] (
    [log_id] int NULL,
    [tag_Name] nvarchar(max) NULL
)
GO
CREATE TABLE [dbo].[blog_User] (
    [user_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [user_name] nvarchar(max) NULL,
    [user_password] nvarchar(max) NULL,
    [user_salt] nvarchar(max) NULL,
    [user_groupID] int NULL,
    [user_gender] int NULL,
    [user_email] nvarchar(max) NULL,
    [user_hideEmail] bit NULL,
    [user_homepage] nvarchar(max) NULL,
    [user_articleCount] int NULL,
    [user_commentCount] int NULL,
    [user_lastVisit] datetime NULL,
    [user_ip] nvarchar(max) NULL,
    [user_hashKey] nvarchar(max) NULL
)
GO
CREATE TABLE [dbo].[blog_UserGroup] (
    [group_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [group_name] nvarchar(max) NULL,
    [group_rights] nvarchar(max) NULL
)
GO
CREATE TABLE [dbo].[blog_WordFilter] (
    [wf_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [wf_mode] tinyint NULL,
    [wf_text] nvarchar(max) NULL,
    [wf_replace] nvarchar(max) NULL,
    [wf_regExp] bit NULL
)
GO
CREATE TABLE [dbo].[blog_Smilies] (
    [sm_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sm_image] nvarchar(max) NULL,
    [sm_code] nvarchar(max) NULL
)
GO
CREATE TABLE [dbo].[blog_VisitorRecord] (
    [vr_id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [vr_ip] nvarchar(max) NULL,
    [vr_os] nvarchar(max) NULL,
    [vr_browser] nvarchar(max) NULL,
    [vr_time] datetime NULL,
    [vr_referer] nvarchar(max) NULL,
    [vr_target] nvarchar(max) NULL
)
GO
CREATE TABLE [dbo].[blog_Widget] (
    [widgetID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [widget_Name] nvarchar(max) NULL,
    [widget_Title] nvarchar(max) NULL,
    [widget_Hidden] bit NULL,
    [widget_Type] int NULL,
    [widget_Order] int NULL,
    [widget_Rate] int NULL,
    [widget_InstallTime] datetime NULL,
    [widget_IsInstall] bit NULL,
    [widget_Content] nvarchar(max) NULL,
    [widget_IsSystem] bit NULL
)
GO
CREATE TABLE [dbo].[blog_ExtensionLink] (
    [linkID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(max) NULL,
    [Url] nvarchar(max) NULL,
    [Extensions] nvarchar(max) NULL,
    [Type] int NULL,
    [orderID] int NULL
)
GO
CREATE TABLE [dbo].[blog_Link] (
    [link_ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [link_Name] nvarchar(max) NULL,
    [link_Url] nvarchar(max) NULL,
    [link_Image] nvarchar(max) NULL,
    [link_IsMain] bit NULL,
    [link_Order] int NULL,
    [link_IsArrow] bit NULL
)
GO
