/*
 * Calls DbProvider directly for each data area and checks both the rows it returns and the
 * counters it keeps on related rows, such as article counts on categories, comment and trackback
 * counts on articles, and the global counter settings. Each access goes through Db, which readies
 * the test database before returning the provider. NewCategory and NewArticle insert rows with
 * fixed defaults and hand back the new IDs, so the tests can update, page and delete those rows.
 * Paged queries take a 1-based start row and a count, and the assertions expect lists newest
 * first. For example, a start of 2 over two matches returns only the older one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WELLEVAN.Data;
using WELLEVAN.Entity;
using Xunit;

namespace WELLEVAN.Tests
{
    /// <summary>
    /// The default provider (AccessDataProvider through the Jet replacement) on the fresh test
    /// database, one test per data area. Each test uses its own names, authors and years, so the
    /// tests do not see each other's rows.
    /// </summary>
    public class DataTests
    {
        /// <summary>
        /// Readies the database on every access, so whichever test runs first still finds it set
        /// up.
        /// </summary>
        private static DbProvider Db
        {
            get
            {
                TestDb.Ready();
                return DbProvider.Instance();
            }
        }

        /// <summary>
        /// Order 9 places these categories after any category with a lower cat_order.
        /// </summary>
        private static int NewCategory(string name)
        {
            return Db.InsertCategory(new Category { Name = name, Order = 9 });
        }

        /// <summary>
        /// The author ID lets per-author queries count only this test's rows. The returned ID is
        /// stored on the object so that it can be passed back to UpdateArticle or used in later
        /// lookups.
        /// </summary>
        private static Article NewArticle(int catID, string title, DateTime postTime, int authorID)
        {
            Article art = new Article { CategoryID = catID, Title = title, AuthorID = authorID, Author = "admin", EditMark = "", TrackbackURL = "", Content0 = title + " 正文", Content1 = "", Mode = 1, UbbFlags = "111111", PostTime = postTime, IP = "127.0.0.1", EnableInRss = true };
            art.ArticleID = Db.InsertArticle(art);
            return art;
        }

        [Fact]
        public void Settings()
        {
            // The setting is read, changed and written back, then the whole dictionary is read
            // again to see the stored value.
            Setting title = Db.GetSettings()["blogTitle"];
            title.Value1 = "测试博客";
            Db.UpdateSettings(title);
            Dictionary<string, Setting> settings = Db.GetSettings();
            Assert.Equal("测试博客", settings["blogTitle"].Value1);
            // The fresh database is expected to hold 2 for this setting.
            Assert.Equal(2, settings["maxCommentURLCount"].Value0);
        }

        [Fact]
        public void Categories()
        {
            int from = NewCategory("分类甲");
            int to = NewCategory("分类乙");
            // IDs are expected to rise in insert order.
            Assert.True(from > 0 && to > from);
            Category cat = Db.GetCategoryByID(to);
            cat.Name = "分类丙";
            // With order 8 against order 9, the renamed category must now be listed before the
            // first one.
            cat.Order = 8;
            Db.UpdateCategory(cat);
            List<Category> cats = Db.GetCategory().ToList();
            Assert.Contains(cats, c => c.CategoryID == to && c.Name == "分类丙");
            Assert.True(cats.FindIndex(c => c.CategoryID == to) < cats.FindIndex(c => c.CategoryID == from), "by cat_order");
            // This article is kept so it can be written back while its CategoryID still names the
            // first category.
            Article back = NewArticle(from, "待移动", new DateTime(2011, 5, 1), 11);
            NewArticle(from, "待移动二", new DateTime(2011, 5, 2), 11);
            // The ID list is comma separated, and the test expects the non-numeric "x" entry not
            // to stop the numeric ID from being moved.
            Db.MoveCategory(from + ",x", to);
            Assert.Equal(2, Db.GetCategoryByID(to).ArticleCount);
            Assert.Equal(0, Db.GetArticleCategoryCount(from));
            // The local object still carries the first category's ID, so the update moves it back;
            // the count of the target category drops from 2 to 1.
            Db.UpdateArticle(back); // 移回原分类：原分类（to）也重新计数
            Assert.Equal(1, Db.GetCategoryByID(to).ArticleCount);
            Db.DeleteCategory(from);
            Assert.DoesNotContain(Db.GetCategory(), c => c.CategoryID == from);
        }

        [Fact]
        public void ArticlesByDate()
        {
            int cat = NewCategory("归档");
            Article first = NewArticle(cat, "三月一", new DateTime(2021, 3, 10, 8, 0, 0), 21);
            // The 500 milliseconds are expected to be dropped on storage: the read below compares
            // with whole seconds.
            Article second = NewArticle(cat, "三月二", new DateTime(2021, 3, 11, 9, 30, 15, 500), 21);
            Article april = NewArticle(cat, "四月", new DateTime(2021, 4, 1, 12, 0, 0), 21);
            Assert.True(first.ArticleID > 0 && second.ArticleID > first.ArticleID);

            Article read = Db.GetArticleByID(second.ArticleID);
            Assert.Equal(new DateTime(2021, 3, 11, 9, 30, 15), read.PostTime);
            read.Title = "三月二改";
            Db.UpdateArticle(read);

            // Only the two March articles match, newest first, so the renamed 11 March article
            // comes before the 10 March one.
            IPagedCollection<Article> month = Db.GetPagedArticleByMonth(1, 10, 2021, 3);
            Assert.Equal(2, month.MaxItems);
            Assert.Equal(new[] { "三月二改", "三月一" }, month.Select(a => a.Title));
            Assert.Equal(3, Db.GetPagedArticleByYear(1, 10, 2021).MaxItems);
            // The three 2021 articles, newest first, are april, second and first; starting at row
            // 3 with room for 2 leaves only first.
            Assert.Equal(first.ArticleID, Db.GetPagedArticleByYear(3, 2, 2021).Single().ArticleID);
            // The 23:00 time still matches the 9:30 post of that day, so matching goes by calendar
            // day.
            IPagedCollection<Article> day = Db.GetPagedArticleByDay(1, 10, new DateTime(2021, 3, 11, 23, 0, 0));
            Assert.Equal(second.ArticleID, day.Single().ArticleID);
            Assert.Equal(1, day.MaxItems);
            Assert.Equal(2, Db.GetAllArticleByMonth(2021, 3).Count);
            // Each archive entry is keyed by the first day of its month.
            Assert.Contains(Db.GetArticleMonthArchive(), a => a.Date == new DateTime(2021, 3, 1) && a.Count == 2);
            IList<ArticleLink> links = Db.GetPreviousAndNextArticle(second.ArticleID);
            // The link list holds the article's category followed by the previous (first) and next
            // (april) articles.
            Assert.Equal(new[] { cat, first.ArticleID, april.ArticleID }, links.Select(l => l.Id));
            // Author 21 is used only by this test, so exactly its three articles are counted.
            Assert.Equal(3, Db.GetArticleByUserID(1, 10, 21).MaxItems);
            Assert.Equal(3, Db.GetCatArticleByPage(1, 10, cat).Count);
        }

        [Fact]
        public void ArticlesTagsSearchAndCounters()
        {
            int cat = NewCategory("标签");
            Article one = NewArticle(cat, "标签文章一", new DateTime(2012, 1, 1), 12);
            Article two = NewArticle(cat, "标签文章二", new DateTime(2012, 1, 2), 12);
            one.Tags = new List<string> { "甲标签", "乙标签" };
            two.Tags = new List<string> { "甲标签" };
            Db.SaveTag(one);
            Db.SaveTag(two);
            // Article one has both tags, and 甲标签 is shared by both articles, which is why its
            // count is 2.
            Assert.Equal(2, Db.GetTagByID(one).Count);
            Assert.Equal(2, Db.GetTags()["甲标签"].Count);
            Assert.Equal(2, Db.GetArtIDByTag("甲标签").Count);
            IPagedCollection<Article> tagged = Db.GetArticleByTag(1, 10, "甲标签");
            Assert.Equal(2, tagged.MaxItems);
            // Two was posted a day after one, so it is listed first.
            Assert.Equal(new[] { two.ArticleID, one.ArticleID }, tagged.Select(a => a.ArticleID));
            // The non-numeric "x" entry yields no article, leaving the two real ones.
            Assert.Equal(2, Db.GetArticleByIDArray(new[] { one.ArticleID.ToString(), two.ArticleID.ToString(), "x" }).Count);
            Assert.Equal(2, Db.GetPagedArticleBySearch(1, 10, "标签文章").MaxItems);

            Db.UpdateArticleViewCount(one.ArticleID);
            // A new article starts at 0 views, so one call gives 1.
            Assert.Equal(1, Db.GetArticleByID(one.ArticleID).ViewCount);
            Db.DeleteArticle(two.ArticleID);
            Assert.Null(Db.GetArticleByID(two.ArticleID));
            // Deleting the article also drops its tag link, leaving one article under 甲标签.
            Assert.Single(Db.GetArtIDByTag("甲标签"));
            Db.UpdateCategoryCounter(cat);
            Assert.Equal(1, Db.GetCategoryByID(cat).ArticleCount);
            Db.UpdateGlobalCounter();
            Db.UpdateArticleCounter();
            Db.UpdateUserCounter();
            Db.UpdateCategoryCounter();
            // After the recounts, the stored article counter must equal the number of articles the
            // provider returns.
            Assert.Equal(Db.GetArticle().Count, Db.GetSettings()["counterArticle"].Value0);
        }

        [Fact]
        public void SearchPagesAndRecentArticles()
        {
            int cat = NewCategory("搜索");
            Article older = NewArticle(cat, "搜甲搜乙一", new DateTime(2015, 1, 1), 15);
            NewArticle(cat, "搜甲搜乙二", new DateTime(2015, 1, 2), 15);
            NewArticle(cat, "搜乙", new DateTime(2015, 1, 3), 15);
            // The two space-separated terms must both appear: 搜乙 alone does not match, so two
            // articles are found and row 2 is the older one.
            IPagedCollection<Article> page2 = Db.GetPagedArticleBySearch(2, 1, "搜甲 搜乙");
            Assert.Equal(2, page2.MaxItems);
            Assert.Equal(older.ArticleID, page2.Single().ArticleID);

            int hidden = Db.InsertCategory(new Category { Name = "隐藏", Order = 9, Hidden = true });
            // Though this is the newest article, it belongs to a hidden category and must be left
            // out of the top list.
            Article secret = NewArticle(hidden, "隐藏文章", DateTime.Now, 15);
            Assert.DoesNotContain(Db.GetTopArticle(10), a => a.ArticleID == secret.ArticleID);
        }

        [Fact]
        public void Comments()
        {
            Article art = NewArticle(NewCategory("评论"), "评论文章", new DateTime(2013, 1, 1), 13);
            int before = Db.GetAllCommentCount();
            int[] ids = new[] { "评论内容一", "评论内容二" }.Select(text => Db.InsertComment(new Comment { LogID = art.ArticleID, Content = text, AuthorID = 1, Author = "admin", EditMark = "", UbbFlags = "0111", PostTime = DateTime.Now, IP = "127.0.0.1" })).ToArray();
            Assert.True(ids[0] > 0 && ids[1] > ids[0]);
            Assert.Equal(before + 2, Db.GetAllCommentCount());
            // A comment on a different article checks that the per-article list filters by LogID.
            Db.InsertComment(new Comment { LogID = NewArticle(NewCategory("评论乙"), "别的文章", new DateTime(2013, 1, 2), 13).ArticleID, Content = "别的话", AuthorID = 1, Author = "admin", EditMark = "", UbbFlags = "0111", PostTime = DateTime.Now, IP = "127.0.0.1" });
            Assert.Equal(2, Db.GetCommentListByArticleID(art.ArticleID).Count);
            // The article's CommentCount is expected to equal its two comments after this call.
            Db.UpdateCommentCount(art.ArticleID, 1);
            Assert.Equal(2, Db.GetArticleByID(art.ArticleID).CommentCount);

            Comment comm = Db.GetCommentByID(ids[0]);
            Assert.Equal("0111", comm.UbbFlags);
            comm.Content = "评论内容改";
            Db.UpdateComment(comm);
            Assert.Equal("评论内容改", Db.GetCommentByID(ids[0]).Content);
            Assert.Equal(2, Db.GetCommentBySearch(1, 10, "评论内容").MaxItems);
            // The two matches, newest first, are ids[1] and ids[0], so starting at row 2 gives
            // ids[0].
            Assert.Equal(ids[0], Db.GetCommentBySearch(2, 10, "评论内容").Single().CommentID);
            Assert.Contains(Db.GetAllCommentByPage(1, 10), c => c.CommentID == ids[1]);
            Assert.Contains(Db.GetTopComment(10), c => c.CommentID == ids[1]);
            Assert.Equal(2, Db.GetCommentList().Count(c => c.LogID == art.ArticleID));

            // Deleting a comment is expected to lower its article's CommentCount as well.
            Db.DeleteComment(ids[1]);
            Assert.Single(Db.GetCommentListByArticleID(art.ArticleID));
            Assert.Equal(1, Db.GetArticleByID(art.ArticleID).CommentCount);
        }

        [Fact]
        public void GuestBook()
        {
            // Inserts an entry with the given text and time and returns its ID; the time is used
            // both as the post time and as the reply time.
            Func<string, DateTime, int> add = (text, time) => Db.InsertGuestBook(new GuestBook { UserName = "访客", Content = text, EditMark = "", UbbFlags = "1111", PostTime = time, ReplyUserName = "", Reply = "", ReplyTime = time, IP = "127.0.0.1" });
            // The 60-day age is what CleanGuestBookEntries is expected to remove later.
            int old = add("留言旧的", DateTime.Now.AddDays(-60));
            int recent = add("留言新的", DateTime.Now);
            Assert.True(old > 0 && recent > old);
            GuestBook gb = Db.GetGuestBookByID(recent);
            gb.Reply = "回复";
            Db.UpdateGuestBook(gb);
            Assert.Equal("回复", Db.GetGuestBookByID(recent).Reply);
            Assert.Equal(Db.GetAllGuestBookCount(), Db.GetAllGuestBookByPage(1, 100).MaxItems);
            // A page of one row holds only the newest entry.
            Assert.Equal(recent, Db.GetAllGuestBookByPage(1, 1).Single().GuestBookID);
            add("别的话", DateTime.Now.AddDays(-1));
            // The new entry does not contain 留言, so there are still two matches and row 2 is the
            // older one.
            Assert.Equal(old, Db.GetGuestBookBySearch(2, 10, "留言").Single().GuestBookID);
            Assert.Equal(2, Db.GetGuestBookBySearch(1, 10, "留言").MaxItems);
            Assert.Contains(Db.GetTopGuestBook(), g => g.GuestBookID == old);
            Assert.Equal(recent, Db.GetGuestBook().First().GuestBookID);

            // Only the 60-day-old entry is checked as removed; the recent one is deleted
            // explicitly afterwards.
            Db.CleanGuestBookEntries();
            Assert.Null(Db.GetGuestBookByID(old));
            Db.DeleteGuestBook(recent);
            Assert.DoesNotContain(Db.GetGuestBook(), g => g.GuestBookID == recent);
        }

        [Fact]
        public void TrackBacks()
        {
            Article art = NewArticle(NewCategory("引用"), "引用文章", new DateTime(2014, 1, 1), 14);
            TrackBack tb = null;
            // After the loop, tb is the second trackback, and its ID is read from the object, so
            // InsertTrackBack is expected to fill it in.
            foreach (string title in new[] { "引用标题一", "引用标题二" })
            {
                tb = new TrackBack { LogID = art.ArticleID, Url = "http://example.com/", Title = title, BlogName = "别人的博客", Excerpt = title + "摘要", Time = DateTime.Now, IP = "127.0.0.1" };
                Db.InsertTrackBack(tb);
            }
            // The lookup goes by title and excerpt together.
            Assert.Equal(Db.GetTrackBackByName("引用标题二", "引用标题二摘要").ID, tb.ID);
            Assert.Equal(art.ArticleID, Db.GetTrackBackByID(tb.ID).LogID);
            Assert.Equal(2, Db.GetArticleByID(art.ArticleID).TrackBackCount);
            IPagedCollection<TrackBack> found = Db.GetTrackBackBySearch(1, 10, "引用标题");
            Assert.Equal(2, found.MaxItems);
            // Search results carry the linked article, not just its ID.
            Assert.Equal("引用文章", found[0].Article.Title);
            // A newer trackback that doesn't match leaves the page from the second match with that match alone.
            Db.InsertTrackBack(new TrackBack { LogID = NewArticle(art.CategoryID, "另一篇", new DateTime(2014, 1, 2), 14).ArticleID, Url = "http://example.com/", Title = "别的", BlogName = "别人的博客", Excerpt = "别的", Time = DateTime.Now, IP = "127.0.0.1" });
            Assert.Equal("引用标题一", Assert.Single(Db.GetTrackBackBySearch(2, 2, "引用标题")).Title);
            // Deleting the second trackback leaves one for this article, and it must still carry
            // its article's category and author.
            Db.DeleteTrackBack(tb.ID);
            TrackBack left = Assert.Single(Db.GetTrackBack(), t => t.LogID == art.ArticleID);
            Assert.Equal(art.CategoryID, left.Article.CategoryID);
            Assert.Equal(14, left.Article.AuthorID);
            Assert.Equal(1, Db.GetArticleByID(art.ArticleID).TrackBackCount);
        }

        [Fact]
        public void UsersAndGroups()
        {
            int group = Db.InsertUserGroup(new UserGroup { Name = "测试组", Rights = "11111" });
            Assert.True(group > 4);
            UserGroup g = Db.GetUserGroupByID(group);
            g.Rights = "22222";
            Db.UpdateUserGroup(g);
            Assert.Equal("22222", Db.GetUserGroupByID(group).Rights);

            // Both users get last visits in the past: 40 and 60 days ago.
            foreach (int days in new[] { 40, 60 })
            {
                Db.InsertUser(new User { UserName = "用户" + days, Password = "PW", Salt = "", GroupID = group, Email = "u@example.com", Homepage = "", LastVisit = DateTime.Now.AddDays(-days), IP = "127.0.0.1" });
            }
            User user = Db.GetUserByName("用户40");
            Assert.Equal("测试组", user.GroupName);
            user.Email = "new@example.com";
            Db.UpdateUser(user);
            Assert.Equal("new@example.com", Db.GetUserByID(user.UserID).Email);
            // Counts the two new users plus admin; no other user name in the tests begins with 用户.
            Assert.Equal(3, Db.GetUser().Count(u => u.UserName.StartsWith("用户") || u.UserName == "admin"));
            Assert.True(Db.ValidateUser("用户40", "PW"));
            // The password check is case-sensitive.
            Assert.False(Db.ValidateUser("用户40", "pw"));

            // 用户40 has just signed in, so only 用户60 is inactive
            Db.CleanInactiveUserAccount();
            Assert.NotNull(Db.GetUserByName("用户40"));
            Assert.Null(Db.GetUserByName("用户60"));
            // The admin account must survive the inactive-account cleanup.
            Assert.NotNull(Db.GetUserByName("admin"));
            Db.DeleteUser(user.UserID);
            Assert.Null(Db.GetUserByID(user.UserID));
            Db.DeleteUserGroup(group);
            Assert.DoesNotContain(Db.GetUserGroup(), x => x.GroupID == group);
        }

        [Fact]
        public void WordFiltersAndSmilies()
        {
            int first = Db.InsertWordFilter(new WordFilter { Mode = 1, Text = "坏词", Replace = "**", RegExp = false });
            int second = Db.InsertWordFilter(new WordFilter { Mode = 2, Text = "脏字", Replace = "##", RegExp = true });
            Assert.True(first > 0 && second > first);
            // The RegExp flag must come back as true after storage.
            WordFilter wf = Db.GetWordFilterByID(second);
            Assert.True(wf.RegExp);
            wf.Replace = "!!";
            Db.UpdateWordFilter(wf);
            Assert.Equal("!!", Db.GetWordFilterByID(second).Replace);
            Db.DeleteWordFilter(first);
            Assert.DoesNotContain(Db.GetWordFilter(), w => w.WordFilterID == first);

            Db.InsertSmile(new Smile { Image = "a.gif", Code = ":a:" });
            Db.InsertSmile(new Smile { Image = "b.gif", Code = ":b:" });
            // The smiley is found by its code, since InsertSmile's result is not used.
            Smile sm = Db.GetSmile().Single(s => s.Code == ":b:");
            sm.Image = "c.gif";
            Db.UpdateSmile(sm);
            Assert.Equal("c.gif", Db.GetSmileByID(sm.SmID).Image);
            Db.DeleteSmile(sm.SmID);
            Assert.Null(Db.GetSmileByID(sm.SmID));
        }

        [Fact]
        public void WidgetsAndLinks()
        {
            // Both widgets are inserted as installed, and the IDs are checked to rise.
            int[] widgets = new[] { "甲", "乙" }.Select(n => Db.InsertWidget(new Widget { Name = n, Title = n, Type = 1, Order = 1, InstallTime = DateTime.Now, IsInstall = true, Content = "" })).ToArray();
            Assert.True(widgets[0] > 0 && widgets[1] > widgets[0]);
            Widget widget = Db.GetWidgetDetail(widgets[1]);
            widget.Title = "乙改";
            Db.UpdateWidget(widget);
            Assert.Equal("乙改", Db.GetWidgetDetail(widgets[1]).Title);
            Db.DeleteWidget(widgets[0]);
            Assert.DoesNotContain(Db.GetWidget(), w => w.WidgetID == widgets[0]);

            int[] ext = new[] { 1, 2 }.Select(order => Db.InsertExtensionLink(new ExtensionLink { LinkName = "扩展" + order, LinkURL = "/x", Extensions = "", Type = 7, Order = order })).ToArray();
            Assert.True(ext[0] > 0 && ext[1] > ext[0]);
            ExtensionLink link = Db.GetExtensionLinkDetail(ext[0]);
            // Raising its order from 1 to 3 must move this link after the other one in the type 7
            // list.
            link.Order = 3;
            Db.UpdateExtensionLink(link);
            Assert.Equal(new[] { ext[1], ext[0] }, Db.GetExtensionLink(7).Select(l => l.LinkID));
            Db.DeleteExtensionLink(ext[1]);
            Assert.Single(Db.GetExtensionLink(7));

            Db.InsertLink(new FriendLink { LinkName = "友链一", LinkURL = "http://a/", LinkLogo = "", IsMain = true, LinkOrder = 1, IsArrow = true });
            Db.InsertLink(new FriendLink { LinkName = "友链二", LinkURL = "http://b/", LinkLogo = "", LinkOrder = 2 });
            // The default link type is passed to list the friend links, and the IsArrow flag must
            // come back as true.
            FriendLink friend = Db.GetLinks(default(LinkItemType)).Single(l => l.LinkName == "友链一");
            Assert.True(friend.IsArrow);
            friend.LinkName = "友链改";
            Db.UpdateLink(friend);
            Assert.Equal("友链改", Db.GetLinkByID(friend.LinkID).LinkName);
            // DeleteLink returns the number of rows removed.
            Assert.Equal(1, Db.DeleteLink(friend.LinkID));
        }

        [Fact]
        public void VisitorsAndBackup()
        {
            // Clearing first makes the count below exactly the two rows added here.
            Db.CleanVisitorCounter();
            Db.InsertVisitorRecord(new VisitorRecord { IP = "1.1.1.1", OS = "Linux", Browser = "curl", Time = DateTime.Now, Referer = "", Target = "/" });
            Db.InsertVisitorRecord(new VisitorRecord { IP = "2.2.2.2", OS = "Linux", Browser = "curl", Time = DateTime.Now, Referer = "", Target = "/" });
            Assert.Equal(2, Db.GetVisitorRecord().Count);
            Db.CleanVisitorCounter();
            Assert.Empty(Db.GetVisitorRecord());

            // BackUpDatabase returns the path of the written backup file.
            string backup = Db.BackUpDatabase(TestDb.Folder, "", "", "", "", "test.bak");
            Assert.True(File.Exists(backup));
            // This smiley is added after the backup, so restoring must remove it.
            Db.InsertSmile(new Smile { Image = "after.gif", Code = ":after:" });
            Db.RestoreDatabase(TestDb.Folder, "", "", "", "", "test.bak");
            Assert.DoesNotContain(Db.GetSmile(), s => s.Code == ":after:");
        }
    }
}
