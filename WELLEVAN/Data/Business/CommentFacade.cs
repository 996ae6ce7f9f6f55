/*
 * Does its whole job in the constructor: after the database recount it drops the cached article,
 * settings, UserList and TopArticleCommentKey entries, then every key registered under
 * WELLEVANComment through CommonBase.RemoveKeyList.
 */
using WELLEVAN.Entity;

namespace WELLEVAN.Data.Business
{
    /// <summary>
    /// 评论添加（isAdd 为 true）或删除后的计数与缓存更新。计数在数据库中重新统计，所以两种情况做法相同。
    /// </summary>
    public class CommentFacade : CommonBase
    {
        public CommentFacade(Comment comment, bool isAdd)
        {
            // 未找到的评论为 null，不做任何更新
            if (comment == null)
                return;
            // 数据库中文章、作者和全站的评论数重新统计
            DbProvider.Instance().UpdateCommentCount(comment.LogID, comment.AuthorID);

            ContentCache cache = ContentCache.Instantiate();
            // 文章、设置（全站评论数）与用户（评论数）从数据库重新读取
            cache.Remove(string.Format(ArticleFacade.OneArticleKey, comment.LogID));
            // Dropping settings makes BlogInfo.CommentCount read the new total.
            cache.Remove("settings");
            cache.Remove("UserList");
            cache.Remove("TopArticleCommentKey");
            RemoveKeyList("WELLEVANComment");
        }
    }
}
