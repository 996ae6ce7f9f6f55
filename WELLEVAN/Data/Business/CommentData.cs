using System.Collections.Generic;
using WELLEVAN.Entity;

namespace WELLEVAN.Data.Business
{
    /// <summary>
    /// Comment reads go through the content cache: paged lists, one full list, and a top-N list,
    /// each under its own key.
    /// </summary>
    public class CommentData : CommonBase
    {
        private static readonly string CommentPageKey = "CommentList:Index{0}PageSize{1}";
        private static readonly string CacheCommentListKey = "WELLEVANComment";
        private static readonly string CommentListKey = "WELLEVANCommentList";

        private static readonly string ArticleCommentKey = "ArticleCommentKey:ArticleID{0}";
        private static readonly string TopArticleComment = "TopArticleCommentKey";

        #region 评论添加/读取/删除/更新

        /// <summary>
        /// 分页评论列表
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="cacheDuration"></param>
        /// <returns></returns>
        public static IPagedCollection<Comment> GetPageComment(int startIndex, int pageSize, CacheDuration cacheDuration)

       {
           // There is one cache entry per start index and page size pair.
           string strKey = string.Format(CommentPageKey, startIndex, pageSize);
           var cache=ContentCache.Instantiate();

           IPagedCollection<Comment> comments = (PagedCollection<Comment>)cache[strKey];
           if (comments == null)
           {
               comments = DbProvider.Instance().GetAllCommentByPage(startIndex, pageSize);
               if (comments != null)
               {
                   cache.Insert(strKey, comments, cacheDuration);

                   //添加key到keyllist
                   GetKeyList(CacheCommentListKey).Add(strKey);
               }
           }

           return comments;
        }

       /// <summary>
       ///获取文章评论列表 
       /// </summary>
       /// <returns></returns>
        public static List<Comment> GetPageComment()
        {
            var cache = ContentCache.Instantiate ();
            var comList = (List<Comment>)cache[CommentListKey];
            if (comList == null)
            {
                // The full comment list is held in memory. InsertComment and DeleteCommentByID
                // edit this cached list directly instead of reloading it.
                comList =new List<Comment>(DbProvider.Instance().GetCommentList());
                if (comList != null)
                {
                    cache.Insert(CommentListKey, comList, CacheDuration.Long);
                }
            }
            return comList;
        }
        public static List<Comment> CommentList {
            get { return GetPageComment(); }
        }
            /// <summary>
            /// 通过ID获取评论实体
            /// </summary>
            /// <param name="id"></param>
            /// <returns></returns>
        public static Comment GetCommentByID(int id)
        {
            // Returns null when the ID is not in the cached list.
            return CommentList.Find(c => c.CommentID == id);
        }

        /// <summary>
        /// 删除评论
        /// </summary>
        /// <param name="id"></param>
        public static void DeleteCommentByID(int id)
        {
            // The comment is looked up before the database delete so it can still be passed to
            // CommentFacade and removed from the list. It is null for an unknown ID.
            var comment = GetCommentByID(id);
            DbProvider.Instance().DeleteComment(id);
            new CommentFacade(comment, false);
            CommentList.Remove(comment);
        }

       /// <summary>
       /// 添加评论
       /// </summary>
       /// <param name="comment"></param>
        public static void InsertComment(Comment comment)
        {
            // The full list is read before the database insert, so a list loaded from the database
            // here does not already hold the comment; the insert then sets the generated ID before
            // the comment enters the cached list.
            var comList = CommentList;
            comment.CommentID = DbProvider.Instance().InsertComment(comment);
            
            comment.Article = ArticleData.GetArticleByID(comment.LogID);
            // Inserting at index 0 keeps the list newest first.
            comList.Insert(0,comment);
            new CommentFacade(comment,true);
        }
       /// <summary>
       /// 更新评论
       /// </summary>
       /// <param name="commment"></param>
        public static void UpdateComment(Comment commment)
        {
            // The edited comment replaces its copy in the cached full list; the paged and top
            // lists are read again.
            DbProvider.Instance().UpdateComment(commment);
            int i = CommentList.FindIndex(c => c.CommentID == commment.CommentID);
            if (i >= 0)
            {
                commment.Article = commment.Article ?? CommentList[i].Article;
                CommentList[i] = commment;
            }
            ContentCache.Instantiate().Remove(TopArticleComment);
            RemoveKeyList(CacheCommentListKey);
        }
       /// <summary>
       /// 删除评论
       /// 指定文章ID及评论ID
       /// </summary>
       /// <param name="commentID"></param>
       /// <param name="logID"></param>
        public static void DeleteCommentByID(int commentID, int logID)
        {
            // Unlike the one-argument overload, this drops every cached comment page and the
            // article's comment entry; the comment also leaves WELLEVANCommentList.
            string key = string.Format(ArticleCommentKey, logID);
            DbProvider.Instance().DeleteComment(commentID);
            CommentList.RemoveAll(c => c.CommentID == commentID);
            RemoveKeyList(CacheCommentListKey);
            ContentCache.Instantiate().Remove(key);
        }
        /// <summary>
        /// 依据文章获取评论列表
        /// </summary>
        /// <param name="articleID"></param>
        /// <param name="cacheDuration"></param>
        /// <returns></returns>
        public static IList<Comment> GetCommentListByArticleID(int articleID, CacheDuration cacheDuration)
        {
            // Filters the full cached list by LogID. An unknown article gives an empty list.
            return GetPageComment().FindAll(c => c.LogID == articleID);
        }

       #endregion

        /// <summary>
        /// 获取页面最新评论
        /// </summary>
        /// <param name="intCount"></param>
        /// <returns></returns>
        public static IList<Comment> GetTopComment(int intCount)
        {
            var cache = ContentCache.Instantiate();
            // One key serves every intCount, so the first caller's count decides the cached list
            // until it expires.
            IList<Comment> list= (List<Comment>) cache[TopArticleComment];
            if (list == null)
            {
                list=DbProvider.Instance().GetTopComment(intCount);
                if (list!=null)
                {
                    cache.Insert(TopArticleComment,list,CacheDuration.Medium );
                }
            }
            return list;
        }
   }
}
