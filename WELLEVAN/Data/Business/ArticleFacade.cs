/*
 * Keeps the content cache in step with article changes. Constructing with an Article records an
 * added post, and constructing with an ID records a deleted one. Adding raises the author,
 * category and blog article counts and puts the new ID first in any cached ID lists. It also
 * caches the article itself and drops the archive list. Deleting removes the article's entry along
 * with the list entries handled in UpdateWhenDeleteArticle.
 */
using WELLEVAN.Entity;
using WELLEVAN.Data;
using System.Collections.Generic;

namespace WELLEVAN.Data.Business
{
    /// <summary>
    /// Summary description for ArticleFacade
    /// </summary>
    public class ArticleFacade
    {
        /// <summary>
        /// Set only by the Article constructor; UpdateWhenAddArticle reads it, so calling that
        /// method on an instance built any other way works on a null article.
        /// </summary>
        private Article Art;

        public ArticleFacade()
        { 
        }

        public ArticleFacade(Article art)
        {
            this.Art=art;
            UpdateWhenAddArticle();
        }

     

        /// <summary>
        /// Filled with an article ID, e.g. 42 gives "OneArticleKey:ID42".
        /// </summary>
        public static readonly string OneArticleKey = "OneArticleKey:ID{0}";

        /// <summary>
        /// Filled with a category ID; 0 gives "ArticleCatArray0", the list both methods handle
        /// apart from any single category.
        /// </summary>
        public static readonly string ArticleArrayKey = "ArticleCatArray{0}";

        public ArticleFacade(int artID)
        {
            UpdateWhenDeleteArticle(artID);
        }
           public void UpdateWhenDeleteArticle(int artID)
        {
          
            ContentCache contentCache = ContentCache.Instantiate();
             contentCache.Remove(string.Format(OneArticleKey, artID));
            // The category, archive, default and category page entries are dropped whole, so they
            // rebuild on the next read; so are the settings (counters), users and trackbacks, which
            // the provider recounts when it deletes an article.
            foreach (Category cat in CategoryData.GetCategory())
                contentCache.Remove(string.Format(ArticleArrayKey, cat.CategoryID));
            contentCache.Remove("settings");
            contentCache.Remove("UserList");
            contentCache.Remove("TrackBackKey");
            contentCache.Remove("CategoryKey");
            contentCache.Remove("ArchiveList");
            contentCache.Remove(string.Format(ArticleArrayKey, 0));
            Cacher.RemoveArticleKey();

           }

        public void UpdateWhenAddArticle()
		{
		    Article art = Art;
		    ContentCache contentCache = ContentCache.Instantiate();
		      User articleUser= UserData.GetUserByID( art.AuthorID);
		       articleUser.ArticleCount++;

			///
			///重载分类缓存
			/// //目录,添加日志数量自动增加
		      Category cat = CategoryData.GetCategoryByID(art.CategoryID);
		      cat.ArticleCount++;

		     art.Category = cat;
			///
			///重载系统日志数
			///      
             
		      BlogInfo.Instance().ArticleCount++;
				//载入缓存通过 artID
			List<int> artIDs = 
                   (List<int>)contentCache[string.Format(ArticleArrayKey, 0)];
			
			// A list not yet in the cache stays absent here; only an existing list gets the new ID
			// at index 0, newest first.
			if (artIDs != null)
			  artIDs.Insert (0,art.ArticleID );
					//载入缓存通过categoryid
			List<int> catIDs = 
                 (List<int>)contentCache[string.Format(ArticleArrayKey,art.CategoryID)];
			if ( catIDs != null ) 
				catIDs.Insert (0, art.ArticleID);
				//载入缓存通过artID
			contentCache.Insert(string.Format(OneArticleKey,art.ArticleID ), art,CacheDuration.Long);
					
		 // Only a public post whose category is not hidden goes to the front of the list
		 // GetTopArticle returns.
		 if (art.Mode == (int)EntryPostMode.Public&&!cat.Hidden)
		   {
		     List<Article> artList = ArticleData.GetTopArticle();
		     artList.Insert(0, art);
		   }
		 Cacher.RemoveArticleKey();
		 contentCache.Remove("ArchiveList");
				
		}
    }
}
