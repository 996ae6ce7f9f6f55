/*
 * Drives the presenters and validators through small nested classes that implement their view or
 * action interfaces, as the site's controls and callback commands would. Each test installs a
 * request with Request, hands a presenter its View or Action, and calls OnViewLoaded or
 * OnActionLoaded, which is where the presenter subscribes to the interface events. The nested
 * classes then raise those events from methods such as Submit, Insert, Register and Resync;
 * raising one before the presenter has loaded would throw a NullReferenceException. Refusals reach
 * the test as exceptions, either thrown by the presenter or produced by the Throw callback given
 * to validators. Results are checked against DbProvider and the cached facades.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Web;
using WELLEVAN.Data;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Validate;
using WELLEVAN.Views;
using WELLEVAN.Views.Admin;
using Xunit;

namespace WELLEVAN.Tests
{
    /// <summary>
    /// Presenters driven through small view/action objects, as the controls and callback commands drive them.
    /// </summary>
    public class PresenterTests : IDisposable
    {
        /// <summary>
        /// xUnit runs this before every test, so each test finds the database ready and the
        /// language entry in the cache.
        /// </summary>
        public PresenterTests()
        {
            TestDb.Ready();
            // The language files are found through Server.MapPath, which needs the site; the presenters only hold them.
            ContentCache.Instantiate().Insert("nlbslanguage", new Dictionary<string, string>(), CacheDuration.Long);
        }

        public void Dispose()
        {
            HttpContext.Current = null;
        }

        /// <summary>A request as the pages get it, by the named user (null: a visitor).</summary>
        static void Request(string userName, TextWriter reply = null)
        {
            // The reply writer captures what is written to the response; without one, the output
            // is discarded.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(reply ?? TextWriter.Null));
            HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(userName ?? ""), new string[0]);
        }

        /// <summary>
        /// Plain properties stand in for the control's fields. The presenter reads act and
        /// articleID, sets currentArticle, and reports through ShowErrorMsg, which keeps the last
        /// error for Post to check.
        /// </summary>
        class ArticleForm : IPostArticleView
        {
            public bool enableTrackBack { get; set; }
            public Article currentArticle { get; set; }
            public string act { get; set; }
            public int articleID { get; set; }
            public string ErrorMsg { get; set; }
            public string[] ErrorMsgs { get; set; }
            public bool trackAgain { get; set; }
            public void ShowErrorMsg(string error) { ErrorMsg = error; }
            public event EventHandler CheckActionError, PostArticle, EditArticle, DeleteArticle, InitArticle;

            /// <summary>What article.ascx does on submit of a new article.</summary>
            public void Submit(string title, int catID)
            {
                // InitArticle must come first: the presenter is expected to create currentArticle,
                // which the following lines fill in.
                InitArticle(null, null);
                currentArticle.CategoryID = catID;
                currentArticle.Mode = 1;
                currentArticle.Title = title;
                currentArticle.Content0 = currentArticle.Content1 = "正文";
                currentArticle.TrackbackURL = currentArticle.EditMark = "";
                currentArticle.UbbFlags = "111111";
                PostArticle(null, null);
            }

            /// <summary>What article.ascx does for act=delete.</summary>
            public void Delete() { CheckActionError(null, null); }
        }

        /// <summary>
        /// Loading must report no error before the form is submitted. The returned article is the
        /// object the presenter worked on, so callers read its new ArticleID from it, and a refused
        /// article surfaces as an exception.
        /// </summary>
        static Article Post(string title, int catID = 1)
        {
            ArticleForm form = new ArticleForm();
            new PostArticlePresenter { View = form }.OnViewLoaded();
            Assert.True(string.IsNullOrEmpty(form.ErrorMsg));
            form.Submit(title, catID);
            return form.currentArticle;
        }

        /// <summary>
        /// Only the category is set; start row 1 and page size 10 are fixed, and the presenter
        /// fills artList and pageUrl.
        /// </summary>
        class ArticleList : IContentView
        {
            public IPagedCollection<Article> artList { get; set; }
            public int startIndex { get { return 1; } }
            public int pageSize { get { return 10; } }
            public string pageUrl { get; set; }
            public string q { get { return null; } }
            public string tag { get { return null; } }
            public int cat { get; set; }
            public int user { get { return 0; } }
            public string selected { get { return null; } }
            public string date { get { return null; } }
        }

        [Fact]
        public void ArticleListByCategoryShowsPostedArticle()
        {
            Request("admin");
            Post("分类中的文章");
            ArticleList list = new ArticleList { cat = 1 };
            new ContentPresenter { View = list }.OnViewLoaded();
            Assert.Contains(list.artList, a => a.Title == "分类中的文章");
            // The page URL is a JavaScript call whose {0} is filled in later with the page number.
            Assert.Equal("javascript:WELLEVANPage.ArticleCall('{0}','cat',1)", list.pageUrl);
        }

        [Fact]
        public void DeletedArticleLeavesNoStaleCountsOrCategoryPages()
        {
            Request("admin");
            CategoryData.InsertCategory(new Category { Name = "删除分类", Order = 9 });
            // The category's ID is looked up by name, since InsertCategory's result is not kept
            // here.
            int cat = CategoryData.GetCategory().Find(c => c.Name == "删除分类").CategoryID;
            Post("删一", cat);
            Article gone = Post("删二", cat);
            Post("删三", cat);
            CommentData.InsertComment(new Comment { LogID = gone.ArticleID, AuthorID = 1, Author = "admin", Content = "评论", EditMark = "", UbbFlags = "111111", PostTime = DateTime.Now, IP = "" });
            // The facade's cached comment count for user 1 must already match the database after
            // the facade insert.
            Assert.Equal(DbProvider.Instance().GetUserByID(1).CommentCount, UserData.GetUserByID(1).CommentCount);
            TrackBackData.InsertTrackBack(new TrackBack { LogID = gone.ArticleID, Article = gone, Url = "", Title = "删引用", BlogName = "", Excerpt = "", Time = DateTime.Now, IP = "" });
            ArticleList list = new ArticleList { cat = cat };
            // Loading the category list here caches its pages before the delete.
            new ContentPresenter { View = list }.OnViewLoaded();

            ArticleForm form = new ArticleForm { act = "delete", articleID = gone.ArticleID };
            new PostArticlePresenter { View = form }.OnViewLoaded();
            // With act set to delete, the delete runs through CheckActionError.
            form.Delete();
            // The list is reloaded after the delete and must not return the cached page that still
            // held 删二.
            new ContentPresenter { View = list }.OnViewLoaded();
            new ContentPresenter { View = list }.OnViewLoaded();
            Assert.Equal(new[] { "删三", "删一" }, list.artList.Select(a => a.Title));
            // Deleting an article with a comment and a trackback must leave the cached counters
            // equal to fresh database counts.
            Assert.Equal(DbProvider.Instance().GetAllCommentCount(), BlogInfo.Instance().CommentCount);
            Assert.Equal(DbProvider.Instance().GetTrackBack().Count, BlogInfo.Instance().PingTrackCount);
            Assert.Equal(DbProvider.Instance().GetUserByID(1).CommentCount, UserData.GetUserByID(1).CommentCount);
        }

        [Fact]
        public void ArticleWithoutTitleIsRefused()
        {
            Request("admin");
            // An empty title must be refused with an exception whose message names the missing
            // required fields, and no article may be stored.
            Exception e = Assert.Throws<Exception>(() => Post(""));
            Assert.Contains("请填写所有必填栏目", e.Message);
            Assert.DoesNotContain(DbProvider.Instance().GetArticle(), a => a.Title == "");
        }

        /// <summary>A comment or guestbook form with its action, as CommentCommand and GuestBookCommand are.</summary>
        class CommentForm<T> : ICommentAction<T>, ICommentFormView
        {
            public T Entity { get; set; }
            public int keyID { get; set; }
            public event EventHandler DataInsert, DataUpdate, DataDelete, DataSelectSingle;
            public string username { get; set; }
            public string password { get; set; }
            public bool register { get; set; }
            public string content { get; set; }
            public void Insert() { DataInsert(null, null); }
        }

        [Fact]
        public void CommentWithEmptyMessageIsRefused()
        {
            Request("admin");
            int articleID = Post("评论的文章").ArticleID;
            // The comment is posted as a visitor, not as the admin who posted the article.
            Request(null);
            CommentForm<Comment> form = new CommentForm<Comment> { username = "访客", content = "" };
            form.Entity = new Comment { Author = "访客", Content = "", LogID = articleID, PostTime = DateTime.Now, UbbFlags = "111111" };
            new CommentListPresenter { Action = form }.OnActionLoaded();
            Exception e = Assert.Throws<Exception>(() => form.Insert());
            Assert.Equal("请填写内容", e.Message);
            Assert.Empty(CommentData.GetCommentListByArticleID(articleID, CacheDuration.Long));
        }

        [Fact]
        public void TrackBackForMissingArticleIsRefused()
        {
            StringWriter reply = new StringWriter();
            Request(null, reply);
            // The article ID does not exist. The test passes only if the refusal is written to the
            // response as an XML error rather than passed to Throw, which would end the test with
            // an exception.
            TrackBackValidate validate = new TrackBackValidate(WELLEVAN.Action.insert, 999999);
            validate.Validate(new TrackBack { LogID = 999999, Title = "引用", Excerpt = "" }, validate.ValidateSave, Throw);
            Assert.Contains("<error>1</error><message>Article does not exist or is locked", reply.ToString());
        }

        /// <summary>
        /// Register first sets Entity to a name-only user and raises DataByName; the presenter is
        /// expected to replace Entity with the stored user, or null when the name is free.
        /// </summary>
        class Registration : IUserAction
        {
            public User Entity { get; set; }
            public int keyID { get; set; }
            public bool Valid { get; set; }
            public string repassword { get; set; }
            public event EventHandler DataInsert, DataUpdate, DataDelete, DataSelectSingle, ValidateUserHandler, DataByName;

            /// <summary>What UserCommand.registerUser does.</summary>
            public void Register(string name, string password)
            {
                Entity = new User { UserName = name };
                DataByName(null, null);
                if (Entity != null)
                    throw new Exception("此用户已存在,请输入其它用户名");
                // New accounts go into group 3 with an empty salt.
                Entity = new User { UserName = name, Password = password, GroupID = 3, Salt = "", Email = "", Homepage = "", LastVisit = DateTime.Now };
                DataInsert(null, null);
            }

            /// <summary>
            /// ValidateUserHandler is expected to set Valid, and the test below reads the user's ID
            /// from Entity afterwards.
            /// </summary>
            public bool LogIn(string name, string password)
            {
                Entity = new User { UserName = name, Password = password };
                ValidateUserHandler(null, null);
                return Valid;
            }
        }

        [Fact]
        public void RegistrationWithTakenNameIsRefused()
        {
            Request(null);
            Registration form = new Registration();
            new UserDetailPresenter { Action = form }.OnActionLoaded();
            // The admin name already exists, so the lookup finds it and Register throws.
            Assert.Throws<Exception>(() => form.Register("admin", "secret"));
            form.repassword = "other";
            // Here repassword differs from the password, so the insert is expected to be refused
            // with a password-mismatch message.
            Assert.Contains("密码不匹配", Assert.Throws<Exception>(() => form.Register("新用户", "secret")).Message);
            form.repassword = "secret";
            form.Register("新用户", "secret");
            Assert.True(form.LogIn("新用户", "secret"));
            // After signing in, Entity is expected to hold the stored user with its ID.
            Assert.True(form.Entity.UserID > 0);
        }

        class GuestBookPage : IGuestBookView
        {
            public List<GuestBook> GBookList { get; set; }
            public bool EnableGBook { get; set; }
        }

        /// <summary>
        /// Loads the guestbook page, requires it to be enabled, and returns the entry with the
        /// given content, or null if it is not listed.
        /// </summary>
        static GuestBook Shown(string content)
        {
            GuestBookPage page = new GuestBookPage();
            new GuestBookPresenter { View = page }.OnViewLoaded();
            Assert.True(page.EnableGBook);
            return page.GBookList.Find(g => g.Content == content);
        }

        /// <summary>
        /// Passed to validators as their error callback, so any reported error becomes an exception
        /// and fails the test.
        /// </summary>
        static void Throw(string error)
        {
            throw new Exception(error);
        }

        [Fact]
        public void GuestBookEntryIsAddedAndDeleted()
        {
            Request(null);
            CommentForm<GuestBook> form = new CommentForm<GuestBook> { username = "留言人", content = "留言板你好" };
            form.Entity = new GuestBook { UserName = "留言人", Content = "留言板你好", PostTime = DateTime.Now, ReplyTime = DateTime.Now,
                Reply = "", ReplyUserName = "", EditMark = "", UbbFlags = "111111", IP = "127.0.0.1" };
            // As GuestBookCommand signs and deletes
            new GuestBookAddValidate(form, form, null).Validate(delegate { DbProvider.Instance().InsertGuestBook(form.Entity); }, Throw);
            GuestBook entry = Shown("留言板你好");
            Assert.NotNull(entry);

            Request("admin");
            // Deleting runs as admin; a null Error means the validator allowed the delete and ran
            // the delegate.
            GuestBookAddValidate delete = new GuestBookAddValidate(form, form, null) { keyID = entry.GuestBookID };
            delete.ValidateDelete(delegate { DbProvider.Instance().DeleteGuestBook(entry.GuestBookID); }, Throw);
            Assert.Null(delete.Error);
            Assert.Null(Shown("留言板你好"));
        }

        class Maintenance : IMiscAction
        {
            public event EventHandler UpdateGlobalCounterHandler, UpdateCategoryCounterHandler, UpdateArticleCounterHandler,
                UpdateUserCounterHandler, CleanInactiveUserAccountHandler, CleanVisitorCounterHandler, CleanGuestBookEntriesHandler;
            /// <summary>
            /// Only the global counter event is raised; the other handlers stay unused.
            /// </summary>
            public void Resync() { UpdateGlobalCounterHandler(null, null); }
        }

        [Fact]
        public void MaintenanceRecountsGlobalCounters()
        {
            Request("admin");
            // A wrong cached user count is planted so the resync has to replace it with the
            // database count.
            BlogInfo.Instance().UserCount = 99;
            Maintenance misc = new Maintenance();
            new MiscPresenter { Action = misc }.OnActionLoaded();
            misc.Resync();
            Assert.Equal(DbProvider.Instance().GetUser().Count, BlogInfo.Instance().UserCount);
        }
    }
}
