/*
 * Declares every storage operation the blog engine needs as abstract members: categories,
 * articles, comments, guestbook, users, tags, widgets, links, counters, cleanup and backup. It
 * also offers a few helpers that send SQL through SqlHelper against the Enterprise Library
 * Database held in db. When the type is first initialized, it loads the configured "Database"
 * provider collection and keeps the default provider in a static field, which Instance hands out.
 * Concrete subclasses implement the abstract members, and the Execute helpers they can use all
 * depend on db being set first; nothing in this class assigns db or ConnectionString.
 */
using System;
using System.Configuration.Provider;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections.Generic;
using WELLEVAN.Entity;
using WELLEVAN.Provider;
using WELLEVAN.Utility;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace WELLEVAN.Data
{
    public abstract class DbProvider : System.Configuration.Provider.ProviderBase
    {
        #region Declarations
        /// <summary>
        /// Holds the default provider and is assigned only through the out argument of the
        /// initializer below, so Instance returns whatever ProviderConfigurationHelper put there.
        /// </summary>
        private static DbProvider provider;
        /// <summary>
        /// Field initializers run once as part of static type initialization, so the "Database"
        /// configuration is read before the type is first used. If loading throws, the error
        /// surfaces as a TypeInitializationException, and the type stays unusable for the rest of
        /// the AppDomain.
        /// </summary>
        private static GenericProviderCollection<DbProvider> providers = ProviderConfigurationHelper.LoadProviderCollection<DbProvider>("Database",out provider);
        #endregion

        #region Methods

        /// <summary>
        /// return the default data provider instance
        /// </summary>
        /// <returns></returns>
        public static DbProvider Instance()
        {
            // Returns the one shared static object rather than creating a new one, so every caller
            // shares the same db field and connection settings.
            return provider;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="name"></param>
        /// <param name="configValue"></param>
        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection configValue)
        {
            // ProviderBase.Initialize rejects a null or empty name and throws
            // InvalidOperationException if the same instance is initialized twice. It also takes
            // the "description" entry out of the collection, so overriding subclasses should keep
            // this call.
            base.Initialize(name, configValue);
        }
        #endregion

        #region Abstract methods of DataProvider

        /// <summary>
        /// Category contract: categories are identified by int IDs, and InsertCategory returns an
        /// int whose meaning the implementation defines.
        /// </summary>
        public abstract IList<Category> GetCategory();
        public abstract Category GetCategoryByID(int catID);
        public abstract int InsertCategory(Category cat);
        public abstract void UpdateCategory(Category cat);
        public abstract void DeleteCategory(int catID);
        /// <summary>
        /// The categories to move arrive as one string rather than an array, so the list format is
        /// agreed between the caller and the implementation.
        /// </summary>
        public abstract void MoveCategory(string catIDList,int newCatID);
        /// <summary>
        /// Works on a single category by ID; the parameterless UpdateCategoryCounter further down
        /// is a separate overload chosen by argument count.
        /// </summary>
        public abstract void UpdateCategoryCounter(int catID);
        #endregion

        #region Abstract methods of ArticleDataProvider
        public abstract IList<Article> GetArticle();
        public abstract IList<ArticleLink> GetPreviousAndNextArticle(int articleID);
        public abstract IList<Article> GetTopArticle(int topCount);
        /// <summary>
        /// Paged queries share the pattern of a start index and a page size, with results wrapped
        /// in IPagedCollection; whether startIndex counts rows or pages is left to the
        /// implementation.
        /// </summary>
        public abstract IPagedCollection<Article> GetArticleByUserID(int startIndex,int pageSize,int userID);
        public abstract IPagedCollection<Article> GetAllArticleByPage(int startIndex, int pageSize);
        /// <summary>
        /// 得到Rss输出的文章
        /// </summary>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public abstract IPagedCollection<Article> GetRssArticleByPage(int pageSize);
        public abstract IPagedCollection<Article> GetCatArticleByPage(int startIndex, int pageSize,int catID);
        public abstract IPagedCollection<Article> GetSelectedArticleByPage(int startIndex, int pageSize);

        public abstract Article GetArticleByID(int articleID);
        public abstract int InsertArticle(Article item);
        public abstract void UpdateArticle(Article item);
        public abstract void UpdateArticleViewCount(int articleId);
        public abstract void DeleteArticle(int articleID);
        public abstract int GetArticleCategoryCount(int catID);

        /// <summary>
        /// The archive queries split by month, year and day, with the day variant taking a whole
        /// DateTime instead of separate numbers.
        /// </summary>
        public abstract IPagedCollection<Article> GetPagedArticleByMonth(int startIndex, int pageSize,int year,int month);
        public abstract IPagedCollection<Article> GetPagedArticleByYear(int startIndex, int pageSize, int year);
        public abstract IPagedCollection<Article> GetPagedArticleByDay(int startIndex, int pageSize, DateTime date);

        public abstract IList<Archive> GetArticleMonthArchive();
        public abstract IList<Article> GetAllArticleByMonth(int year ,int month);
        public abstract IPagedCollection<Article> GetPagedArticleBySearch(int startIndex,int pageSize,string prefix);
        /// <summary>
        /// Takes both the old and the new category plus the author, so one call can adjust counts
        /// on both sides of a move.
        /// </summary>
        public abstract void UpdateArticleCount(int oldCatID, int catID, int authorID);
        #endregion

        #region Abstract methods of CommentDataProvider
        public abstract IList<Comment> GetCommentList();
        public abstract IPagedCollection<Comment> GetCommentBySearch(int startIndex,int pageSize,string prefix);
        public abstract IList<Comment> GetCommentListByArticleID(int articleID);
        public abstract IList<Comment> GetCommentListByUserID(int userID);
        public abstract Comment GetCommentByID(int commID);
        public abstract int InsertComment(Comment comm);
        public abstract void UpdateComment(Comment comm);
        public abstract void DeleteComment(int commID);
        public abstract IList<Comment> GetTopComment(int intCount);
        public abstract int GetAllCommentCount();
        public abstract IPagedCollection<Comment> GetAllCommentByPage(int startIndex,int pageSize);
        /// <summary>
        /// Takes a log ID and an author ID to refresh comment totals tied to both.
        /// </summary>
        public abstract void UpdateCommentCount(int logID,int authorID);
        #endregion

        #region Abstract methods of GuestBookDataProvider

        public abstract IList<GuestBook> GetGuestBook();
        //get paged guestbook nodes by search
        public abstract IPagedCollection<GuestBook> GetGuestBookBySearch(int startIndex,int pageSize,string prefix);
        public abstract IList<GuestBook> GetTopGuestBook();
        public abstract GuestBook GetGuestBookByID(int gbookID);
        public abstract int InsertGuestBook(GuestBook gbook);
        public abstract void UpdateGuestBook(GuestBook gbook);
        public abstract void DeleteGuestBook(int gbookID);
        public abstract int GetAllGuestBookCount();
        public abstract IPagedCollection<GuestBook> GetAllGuestBookByPage(int startIndex, int pageSize);

        #endregion

        #region Abstract methods of Smile Provider 

        public abstract IList<Smile> GetSmile();
        public abstract Smile GetSmileByID(int smID);
        public abstract int InsertSmile(Smile sm);
        public abstract void UpdateSmile(Smile sm);
        public abstract void DeleteSmile(int smID);
        #endregion

        #region Abstract methods of Settings Provider 
        /// <summary>
        /// Settings come back as a dictionary keyed by string, and updates go one Setting at a
        /// time.
        /// </summary>
        public abstract Dictionary<string,Setting> GetSettings();
        public abstract void UpdateSettings(Setting set);
        #endregion

        #region Abstract methods of User Provider

        public abstract IList<User> GetUser();
        public abstract User GetUserByID(int userID);
        public abstract User GetUserByName(string userName);
        public abstract void InsertUser(User user);
        public abstract void UpdateUser(User user);
        public abstract void DeleteUser(int userID);
        /// <summary>
        /// Checks a user name and password pair and reports only a bool.
        /// </summary>
        public abstract bool ValidateUser(string username, string password);
        #endregion

        #region Abstract methods of UserGroup Provider

        public abstract IList<UserGroup> GetUserGroup();
        public abstract int InsertUserGroup(UserGroup group);
        public abstract void UpdateUserGroup(UserGroup group);
        public abstract UserGroup GetUserGroupByID(int groupID);
        public abstract void DeleteUserGroup(int groupID);
        #endregion

        #region Abstract methods of WordFilter Provider

        public abstract IList<WordFilter> GetWordFilter();
        public abstract WordFilter GetWordFilterByID(int itemID);
        public abstract int InsertWordFilter(WordFilter item);
        public abstract void UpdateWordFilter(WordFilter item);
        public abstract void DeleteWordFilter(int itemID);
        #endregion

        #region Abstract methods of VisitorRecord Provider 

        public abstract IList<VisitorRecord> GetVisitorRecord();
        public abstract void InsertVisitorRecord(VisitorRecord visitor);
        #endregion

        #region Abstract methods of FriendLink Provider 
        public abstract IList<FriendLink> GetLinks(LinkItemType linkType);
        public abstract FriendLink GetLinkByID(int linkID);
        public abstract void InsertLink(FriendLink link);
        /// <summary>
        /// UpdateLink and DeleteLink return an int, while InsertLink returns nothing.
        /// </summary>
        public abstract int UpdateLink(FriendLink link);
        public abstract int DeleteLink(int linkID);
        #endregion

        #region AbstractMethods of CounterStorageProvider 

        /// <summary>
        /// Counter-storage operations take no arguments, so each implementation decides which rows
        /// to refresh.
        /// </summary>
        public abstract void UpdateGlobalCounter();
        public abstract void UpdateCategoryCounter();
        public abstract void UpdateArticleCounter();
        public abstract void UpdateUserCounter();
       
        #endregion

        #region Abstract methods of CleanupDataProvider
        /// <summary>
        /// Cleanup operations take no criteria; which users, visitor rows or guestbook entries
        /// count as removable is up to the implementation.
        /// </summary>
        public abstract void CleanInactiveUserAccount();
        public abstract void CleanVisitorCounter();
        public abstract void CleanGuestBookEntries();
        #endregion

        #region Abstract methods of TrackBackDataProvider 

        public abstract IList<TrackBack> GetTrackBack();
        public abstract IPagedCollection<TrackBack> GetTrackBackBySearch(int startIndex, int pageSize, string prefix);
        public abstract void InsertTrackBack(TrackBack tb);
        public abstract TrackBack GetTrackBackByID(int id);
        /// <summary>
        /// Looks up a trackback by its title and excerpt text instead of an ID.
        /// </summary>
        public abstract TrackBack GetTrackBackByName(string title, string excerpt);
        public abstract void UpdateTrackBack(TrackBack tb);
        public abstract void DeleteTrackBack(int id);
        #endregion

        #region Abstract methods of BackUpDataProvider 

        /// <summary>
        /// Backup and restore receive server, login and database name explicitly and do not read
        /// ConnectionString; both return a string.
        /// </summary>
        public abstract string BackUpDatabase(string backuppath, string ServerName, string UserName, string Password, string strDbName, string strFileName);
        public abstract string RestoreDatabase(string backuppath, string ServerName, string UserName, string Password, string strDbName, string strFileName);
        #endregion

        #region Abstract methods of TagStorageProvider
        /// <summary>
        /// Tag operations work from an Article, and GetArticleByIDArray takes IDs as strings,
        /// matching what GetArtIDByTag returns.
        /// </summary>
        public abstract IList<string> GetTagByID(Article art);
        public abstract ITagCollection<string, Tag> GetTags();
        public abstract int SaveTag(Article art);
        public abstract int DeleteTag(Article art);
        public abstract IPagedCollection<Article> GetArticleByTag(int startIndex, int pageSize, string tag);
        public abstract IList<Article> GetArticleByIDArray(string[] artIDArray);
        public abstract IList<string> GetArtIDByTag(string tag);
        #endregion

        #region Abstract methods of Widget Provider 
        public abstract IList<Widget> GetWidget();
        public abstract int InsertWidget(Widget widget);
        public abstract int UpdateWidget(Widget widget);
        public abstract int DeleteWidget(int id);
        public abstract Widget GetWidgetDetail(int id);
        #endregion

        #region Abstract methods of ExtensionLink provider

        /// <summary>
        /// GetExtensionLink is overloaded: one version filters by an int type, the other takes no
        /// filter.
        /// </summary>
        public abstract IList<ExtensionLink> GetExtensionLink(int type);
        public abstract IList<ExtensionLink> GetExtensionLink();
        public abstract int InsertExtensionLink(ExtensionLink link);
        public abstract int UpdateExtensionLink(ExtensionLink link);
        public abstract int DeleteExtensionLink(int id);
        public abstract ExtensionLink GetExtensionLinkDetail(int id);
        #endregion

        /// <summary>
        /// Every Execute helper below passes this field to SqlHelper, so it must be set before any
        /// helper runs. It is public and can be replaced at any time, which changes the target for
        /// all callers of the shared instance.
        /// </summary>
        public Database db;

        private string _connectionString;
        /// <summary>
        /// Virtual so subclasses can derive or check the value. The base only stores it, and none
        /// of the helpers here read it.
        /// </summary>
        public virtual string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        /// <summary>
        /// Runs a statement with no parameters and returns whatever count SqlHelper reports.
        /// </summary>
        protected int ExecuteNonQuery(string query)
        {
            return SqlHelper.ExecuteNonQuery(query, db);
        }

        /// <summary>
        /// Public, unlike the other helpers, so code outside the provider can run parameterized
        /// statements through the shared db.
        /// </summary>
        public int ExecuteNonQuery(string query, DbParameter[] parameters)
        {
            return SqlHelper.ExecuteNonQuery(query, db, parameters);
        }

        /// <summary>
        /// The reader is returned as is; this method neither reads nor closes it, so the caller
        /// decides when it is disposed.
        /// </summary>
        protected IDataReader ExecuteReader(string query)
        {
            return SqlHelper.ExecuteReader(query, db);
        }

        /// <summary>
        /// Same as the single-argument version, but the supplied DbParameter array is passed along
        /// for the query's placeholders.
        /// </summary>
        protected IDataReader ExecuteReader(string query, DbParameter[] parameters)
        {
            return SqlHelper.ExecuteReader(query, db, parameters);
        }

        protected int ExecuteScalar(string query)
        {
            // Convert.ToInt32 turns the first column of the first row into an int. A boxed 5 gives
            // 5, a decimal 3.6 rounds to 4, and null gives 0. A DBNull result throws
            // InvalidCastException, and a value above int.MaxValue throws OverflowException.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(query, db));
        }

        protected object ExecuteScalar(string query, DbParameter[] parameters)
        {
            // Unlike the parameterless overload, this returns the raw object without conversion,
            // so the caller handles DBNull and the type check.
            return SqlHelper.ExecuteScalar(query, db, parameters);
        }
    }
}
