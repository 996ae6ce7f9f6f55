using System.Collections.Generic;
using WELLEVAN.Entity;

namespace WELLEVAN.Views
{
   /// <summary>
   /// articleID is read only and is supplied by the view; contentList and both display flags are
   /// settable.
   /// </summary>
   public interface IFirstContentView
    {
       /// <summary>
       /// 文章ID值
       /// </summary>
       int articleID { get; }

       /// <summary>
       /// 文章列表
       /// </summary>
       IList<Article> contentList { get; set; }

       /// <summary>
       /// 用于显示评论
       /// </summary>
       bool commentView { get; set; }

       /// <summary>
       /// 用于显示文章
       /// </summary>
       bool articleView { get; set; }
    }
}
