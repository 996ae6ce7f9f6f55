/*
 * Writes navigation for the current article from the ArticleLink list that WELLEVAN.Data.Cacher
 * returns for the id query value. Entry 0 is used as the category in every case and is labelled
 * "分类:" plus its title. Further entries are neighbouring articles, and the list length decides
 * their classes.
 */
using System;

using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using WELLEVAN.Entity;
using WELLEVAN.Web;

namespace WELLEVAN.Control
{
    public class PreviousAndNextLink : System.Web.UI.Control
    {
        /// <summary>
        /// Each link is wrapped in a div with the given class, with onclick set to the
        /// UrlFormatsProvider value and href set to the rewritten URL.
        /// </summary>
        private string CreateLink(string onclick, string css, string text, string href)
        {
            string strFormat = "<div class=\"{1}\"><a href=\"{3}\" onclick=\"{0}\">{2}</a></div>";
            return String.Format(strFormat, onclick, css, text, href);
        }

        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            IList<ArticleLink> list =
                WELLEVAN.Data.Cacher.GetPreviousAndNextArticleLink(System.Convert.ToInt32(HttpContext.Current.Request.QueryString["id"]));
            
            UrlFormatsProvider provider = UrlFormatsProvider.Instance();
            ReWriteUrls rewriteUrls = ReWriteUrls.Instance();
            switch (list.Count)
            {
                case 1:
                    writer.Write(CreateLink(provider.ArticleCategoryUrl(list[0].Id), "category-label", ("分类:" + list[0].Title), rewriteUrls.ArticleCategoryUrl(list[0].Id)));
                    break;

                // With one neighbour, its class depends on PostTime: if list[0] is later than
                // list[1], the neighbour is labelled prev-article, otherwise next-article.
                case 2:
                    if (list[0].PostTime > list[1].PostTime)
                    {
                        writer.Write(CreateLink(provider.ArticleConent(list[1].Id), "prev-article", list[1].Title, rewriteUrls.ArticleConent(list[1].Id)));
                    }
                    else
                    {
                        writer.Write(CreateLink(provider.ArticleConent(list[1].Id), "next-article", list[1].Title, rewriteUrls.ArticleConent(list[1].Id)));
                    }
                    writer.Write(CreateLink(provider.ArticleCategoryUrl(list[0].Id), "category-label", ("分类:" + list[0].Title), rewriteUrls.ArticleCategoryUrl(list[0].Id)));
                    break;

                // With three entries, list[1] is always prev and list[2] next. Any count other
                // than 1 to 3 writes nothing.
                case 3:
                    writer.Write(CreateLink(provider.ArticleConent(list[1].Id), "prev-article", list[1].Title, rewriteUrls.ArticleConent(list[1].Id)));
                    writer.Write(CreateLink(provider.ArticleConent(list[2].Id), "next-article", list[2].Title, rewriteUrls.ArticleConent(list[2].Id)));
                    writer.Write(CreateLink(provider.ArticleCategoryUrl(list[0].Id), "category-label", ("分类:" + list[0].Title), rewriteUrls.ArticleCategoryUrl(list[0].Id)));
                    break;
            }
        }

    }
}
