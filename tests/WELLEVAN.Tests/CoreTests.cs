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
        public CoreTests()
        {
            TestDb.Ready();
            // The provider reads its configuration before an HttpContext (which switches Mono to the web
            // configuration) is made.
            DbProvider.Instance();
            ContentCache.Instantiate().Clear();
        }

        public void Dispose()
        {
            HttpContext.Current = null;
        }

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
            DbProvider.Instance().UpdateSettings(setting);
            Assert.Equal(oldTitle, BlogInfo.Instance().Title);

            ContentCache.Instantiate().Clear();
            Assert.Equal("新的标题", BlogInfo.Instance().Title);

            setting.Value1 = oldTitle;
            DbProvider.Instance().UpdateSettings(setting);
        }

        [Fact]
        public void GuestHasGroupTwoRights()
        {
            SetRequest("");
            User user = BlogInfo.Instance().CurrentUser;
            Assert.Equal(2, user.GroupID);
            Assert.Equal(1, user.Group.Power.View);
            Assert.Equal(0, user.Group.Power.Delete);
        }

        [Fact]
        public void SignedInUserHasOwnGroupRights()
        {
            SetRequest("admin");
            User user = BlogInfo.Instance().CurrentUser;
            Assert.Equal("admin", user.UserName);
            Assert.Equal(1, user.GroupID);
            Assert.Equal(3, user.Group.Power.Delete);
        }

        [Fact]
        public void CachedCategoryListShowsInsertedCategory()
        {
            int count = CategoryData.GetCategory().Count;
            CategoryData.InsertCategory(new Category { Name = "核心测试分类", Order = 9 });
            Assert.Equal(count + 1, CategoryData.GetCategory().Count);
            Assert.Contains(CategoryData.GetCategory(), c => c.Name == "核心测试分类");
        }
    }
}
