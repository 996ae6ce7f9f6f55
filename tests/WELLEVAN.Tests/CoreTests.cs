/*
 * Tests that BlogInfo, the signed-in user's rights and the business facades (CategoryData,
 * CommentData, TrackBackData, UserData) agree with the database while ContentCache holds their
 * results. The constructor prepares the test database and creates the provider before any
 * HttpContext exists, then empties the cache so each test starts from stored values. SetRequest,
 * or the test itself, puts a request and user on the static HttpContext, and Dispose removes it.
 * Writes made straight through DbProvider are expected to stay hidden until the cache is cleared.
 * Writes made through the facades are expected to show at once, without duplicates and with the
 * right counters.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Web;
using WELLEVAN.Data;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using Xunit;

namespace WELLEVAN.Tests
{
    /// <summary>
    /// BlogInfo settings and current user, and the cached business facades, on the fresh test database.
    /// </summary>
    public class CoreTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this setup runs before every test.
        /// </summary>
        public CoreTests()
        {
            TestDb.Ready();
            // The provider reads its configuration before an HttpContext (which switches Mono to the web
            // configuration) is made.
            DbProvider.Instance();
            // Emptying the cache makes BlogInfo and the facades reload from the database instead
            // of reusing lists or counters cached by an earlier test.
            ContentCache.Instantiate().Clear();
        }

        public void Dispose()
        {
            // The context is static, so leaving it set would carry one test's user or query string
            // into the next test.
            HttpContext.Current = null;
        }

        /// <summary>
        /// Builds a bare request for the site root whose identity is the given name, with no roles;
        /// an empty name gives an unauthenticated identity, which the code under test treats as a
        /// guest.
        /// </summary>
        private static void SetRequest(string userName)
        {
            HttpContext context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            context.User = new GenericPrincipal(new GenericIdentity(userName), new string[0]);
            HttpContext.Current = context;
        }

        [Fact]
        public void UpdatedSettingShowsAfterCacheIsCleared()
        {
            string oldTitle = BlogInfo.Instance().Title;
            Setting setting = new Setting { Name = "blogTitle", Type = 1, Value1 = "新的标题" };
            // The update bypasses the cache, so the next line still expects the old cached title.
            DbProvider.Instance().UpdateSettings(setting);
            Assert.Equal(oldTitle, BlogInfo.Instance().Title);

            ContentCache.Instantiate().Clear();
            Assert.Equal("新的标题", BlogInfo.Instance().Title);

            // Writes the old title back so later tests read the title they expect.
            setting.Value1 = oldTitle;
            DbProvider.Instance().UpdateSettings(setting);
        }

        [Fact]
        public void GuestHasGroupTwoRights()
        {
            // A guest is expected in group 2, with view right 1 and no delete right.
            SetRequest("");
            User user = BlogInfo.Instance().CurrentUser;
            Assert.Equal(2, user.GroupID);
            Assert.Equal(1, user.Group.Power.View);
            Assert.Equal(0, user.Group.Power.Delete);
        }

        [Fact]
        public void SignedInUserHasOwnGroupRights()
        {
            // The admin account is expected in group 1 with delete right 3.
            SetRequest("admin");
            User user = BlogInfo.Instance().CurrentUser;
            Assert.Equal("admin", user.UserName);
            Assert.Equal(1, user.GroupID);
            Assert.Equal(3, user.Group.Power.Delete);
        }

        [Fact]
        public void CachedCategoryListShowsInsertedCategory()
        {
            // Reading the list first caches it, so the insert through the facade must update or
            // drop that cached list for the count to grow by one.
            int count = CategoryData.GetCategory().Count;
            CategoryData.InsertCategory(new Category { Name = "核心测试分类", Order = 9 });
            Assert.Equal(count + 1, CategoryData.GetCategory().Count);
            Assert.Contains(CategoryData.GetCategory(), c => c.Name == "核心测试分类");
        }

        /// <summary>
        /// Inserts a minimal article in category 1 by author 1 straight through the provider and
        /// returns the new ID.
        /// </summary>
        private static int NewArticle(string title)
        {
            return DbProvider.Instance().InsertArticle(new Article { CategoryID = 1, Title = title, AuthorID = 1, Author = "admin", EditMark = "", TrackbackURL = "", Content0 = title, Content1 = "", Mode = 1, UbbFlags = "111111", PostTime = DateTime.Now, IP = "127.0.0.1", EnableInRss = true });
        }

        [Fact]
        public void RowAddedWhileListIsUncachedIsListedOnce()
        {
            // The constructor cleared the cache, so none of these lists is cached when the rows go
            // in; the Single checks catch an insert that adds the row to a list that is then
            // loaded from the database with the row already in it.
            int art = NewArticle("缓存插入文章");
            CommentData.InsertComment(new Comment { LogID = art, Content = "缓存评论", AuthorID = 1, Author = "admin", EditMark = "", UbbFlags = "0111", PostTime = DateTime.Now, IP = "127.0.0.1" });
            TrackBackData.InsertTrackBack(new TrackBack { LogID = art, Url = "http://example.com/", Title = "缓存引用", BlogName = "b", Excerpt = "e", Time = DateTime.Now, IP = "127.0.0.1" });
            UserData.InsertUser(new User { UserName = "缓存用户", Password = "PW", Salt = "", GroupID = 3, Email = "u@example.com", Homepage = "", LastVisit = DateTime.Now, IP = "127.0.0.1" });
            Assert.Single(CommentData.CommentList, c => c.Content == "缓存评论");
            Assert.Single(TrackBackData.GetTrackBack(), t => t.Title == "缓存引用");
            Assert.Single(UserData.GetPageUser(), u => u.UserName == "缓存用户");
        }

        [Fact]
        public void DeletesKeepCachedListsAndCountersRight()
        {
            int art = NewArticle("缓存删除文章");
            // The comment goes in through the provider, so it is found only because CommentList is
            // loaded from the database here; the facade delete must then take it out of that
            // cached list.
            int comment = DbProvider.Instance().InsertComment(new Comment { LogID = art, Content = "删除评论", AuthorID = 1, Author = "admin", EditMark = "", UbbFlags = "0111", PostTime = DateTime.Now, IP = "127.0.0.1" });
            Assert.Contains(CommentData.CommentList, c => c.CommentID == comment);
            CommentData.DeleteCommentByID(comment, art);
            Assert.DoesNotContain(CommentData.CommentList, c => c.CommentID == comment);

            TrackBack tb = new TrackBack { LogID = art, Url = "http://example.com/", Title = "删除引用", BlogName = "b", Excerpt = "e", Time = DateTime.Now, IP = "127.0.0.1" };
            TrackBackData.InsertTrackBack(tb);
            // The counter is read, and so cached, before the cache is emptied; the delete must
            // still leave it one lower than that reading.
            int pings = BlogInfo.Instance().PingTrackCount;
            // 缓存过期
            ContentCache.Instantiate().Clear();
            TrackBackData.DeleteTrackBack(tb.ID);
            Assert.Equal(pings - 1, BlogInfo.Instance().PingTrackCount);
        }

        [Fact]
        public void CacheUpdateAndQueryNumber()
        {
            // Update returns true here because the key already exists, and it replaces the stored
            // value.
            ContentCache.Instantiate().Insert("测试键", "旧", CacheDuration.Medium);
            Assert.True(ContentCache<string>.Update("测试键", "新"));
            Assert.Equal("新", ContentCache<string>.Get("测试键"));

            // Example: id is empty and cat is not a number, so both give -1, while user=7 parses
            // to 7.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", "id=&cat=abc&user=7"), new HttpResponse(new StringWriter()));
            Assert.Equal(-1, Common.WebRequest.GetQueryInt("id"));
            Assert.Equal(-1, Common.WebRequest.GetQueryInt("cat"));
            Assert.Equal(7, Common.WebRequest.GetQueryInt("user"));
        }
    }
}
