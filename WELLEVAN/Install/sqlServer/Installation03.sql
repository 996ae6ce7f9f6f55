-- SQL Server stored procedures (script 3 of 3) that SqlDataProvider calls by name.
CREATE PROCEDURE UpdateCategoryCount @catID int
AS
UPDATE blog_Category SET cat_articleCount = (SELECT COUNT(log_id) FROM blog_Article WHERE log_catID = @catID) WHERE cat_id = @catID
UPDATE blog_Settings SET set_value0 = (SELECT COUNT(log_id) FROM blog_Article) WHERE set_name = 'counterArticle'
GO
CREATE PROCEDURE UpdateArticleCount @oldCatID int, @catID int, @authorID int
AS
UPDATE blog_Category SET cat_articleCount = (SELECT COUNT(log_id) FROM blog_Article WHERE log_catID = cat_id) WHERE cat_id IN (@oldCatID, @catID)
UPDATE blog_User SET user_articleCount = (SELECT COUNT(log_id) FROM blog_Article WHERE log_authorID = @authorID) WHERE user_id = @authorID
UPDATE blog_Settings SET set_value0 = (SELECT COUNT(log_id) FROM blog_Article) WHERE set_name = 'counterArticle'
GO
CREATE PROCEDURE UpdateCommentCount @logID int, @authorID int
AS
UPDATE blog_Article SET log_commentCount = (SELECT COUNT(comm_id) FROM blog_Comment WHERE log_id = @logID) WHERE log_id = @logID
UPDATE blog_User SET user_commentCount = (SELECT COUNT(comm_id) FROM blog_Comment WHERE comm_authorID = @authorID) WHERE user_id = @authorID
UPDATE blog_Settings SET set_value0 = (SELECT COUNT(comm_id) FROM blog_Comment) WHERE set_name = 'counterComment'
GO
CREATE PROCEDURE UpdateComment @commID int, @logID int, @content nvarchar(max), @authorID int, @author nvarchar(255),
    @editMark nvarchar(max), @hidden bit, @ubbFlags nvarchar(255), @postTime datetime, @ip nvarchar(50)
AS
UPDATE blog_Comment SET log_id = @logID, comm_content = @content, comm_authorID = @authorID, comm_author = @author,
    comm_editMark = @editMark, comm_hidden = @hidden, comm_ubbFlags = @ubbFlags, comm_postTime = @postTime, comm_ip = @ip
WHERE comm_id = @commID
GO
CREATE PROCEDURE GetTopGuestBook
AS
SELECT TOP 10 * FROM Guestbook ORDER BY gb_postTime DESC
GO
CREATE PROCEDURE GetAllArticle
AS
SELECT * FROM blog_Article ORDER BY log_postTime DESC
GO
CREATE PROCEDURE GetArticle_PreviousNext @articleID int
AS
DECLARE @postTime datetime, @catID int
SELECT @postTime = log_postTime, @catID = log_catID FROM blog_Article WHERE log_id = @articleID
SELECT cat_id AS log_id, cat_name AS log_title, @postTime AS log_postTime FROM blog_Category WHERE cat_id = @catID
UNION ALL SELECT * FROM (SELECT TOP 1 log_id, log_title, log_postTime FROM blog_Article WHERE log_postTime < @postTime ORDER BY log_postTime DESC) p
UNION ALL SELECT * FROM (SELECT TOP 1 log_id, log_title, log_postTime FROM blog_Article WHERE log_postTime > @postTime ORDER BY log_postTime) n
GO
