/*
 * Fills the content view's article list and paging link, choosing one filter in priority order:
 * search query, tag, category, user, selected articles, date, then the unfiltered list. Each
 * branch sets pageUrl to a javascript: call with a {0} format placeholder and the filter value. It
 * then asks the data layer for the page starting at View.startIndex with View.pageSize items.
 */
using System;
using WELLEVAN.Entity;
using WELLEVAN.Data;
using System.Web;
using System.Web.UI;
namespace WELLEVAN.Views
{
    public class ContentPresenter : Presenter<IContentView>
    {
        public override void OnViewLoaded()
        {
            if (!string.IsNullOrEmpty(View.q))//转发搜索的
            {
                // The query sits in a single-quoted JavaScript string inside a javascript: URL,
                // which the browser percent-decodes before running. It is therefore
                // JavaScript-escaped first and then percent-encoded: a'b becomes a\'b, then
                // a%5C%27b.
                View.pageUrl = "javascript:WELLEVANPage.ArticleCall('{0}','q','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(View.q)) + "')";
                View.artList = DbProvider.Instance().GetPagedArticleBySearch(View.startIndex, View.pageSize, View.q);
            }
            else if (!string.IsNullOrEmpty(View.tag))
            {
                View.pageUrl = "javascript:WELLEVANPage.ArticleCall('{0}','tag','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(View.tag)) + "')";
                View.artList = DbProvider.Instance().GetArticleByTag(View.startIndex, View.pageSize, View.tag);
            }
            else
            {
                if (View.cat > 0)
                {
                    // cat and user are integers, so they are appended without quotes or encoding.
                    View.pageUrl = "javascript:WELLEVANPage.ArticleCall('{0}','cat'," + View.cat + ")";
                    View.artList = WELLEVAN.Data.Business.ArticleData.GetPageArticleByCatID(View.startIndex, View.pageSize, View.cat);
                }
                else if (View.user > 0)
                {
                    View.pageUrl = "javascript:WELLEVANPage.ArticleCall('{0}','user'," + View.user + ")";
                    View.artList = WELLEVAN.Data.Business.ArticleData.GetPageArticleByUserID(View.startIndex, View.pageSize, View.user);
                }
                else if (!string.IsNullOrEmpty(View.selected))
                {
                    //处理精彩文章大礼包
                    View.pageUrl = "javascript:WELLEVANPage.ArticleCall('{0}','selected',true)";
                    View.artList = WELLEVAN.Data.Business.ArticleData.GetPageArticleBySelected(View.startIndex, View.pageSize);
                }
                else if (!string.IsNullOrEmpty(View.date))
                {
                    //处理日期参数
                    View.pageUrl = "javascript:WELLEVANPage.ArticleCall('{0}','date','" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(View.date)) + "')";
                    // The date is split on '-'. One part is read as a year, two as year and month,
                    // and three pass the whole string to Convert.ToDateTime. Four or more parts
                    // leave artList unset, and a non-numeric part throws FormatException.
                    string[] _dateparam = View.date.Split('-');
                    if (_dateparam.Length == 1)
                    {
                        View.artList = WELLEVAN.Data.Business.ArticleData.GetArticleByYear(View.startIndex, View.pageSize, Convert.ToInt32(_dateparam[0]), CacheDuration.Long);
                    }
                    else if (_dateparam.Length == 2)
                    {
                        View.artList = WELLEVAN.Data.Business.ArticleData.GetArticleByMonth(View.startIndex, View.pageSize, Convert.ToInt32(_dateparam[0]), Convert.ToInt32(_dateparam[1]), CacheDuration.Long);
                    }
                    else if (_dateparam.Length == 3)
                    {
                        View.artList = WELLEVAN.Data.Business.ArticleData.GetArticleByDay(View.startIndex, View.pageSize, Convert.ToDateTime(View.date), CacheDuration.Long);
                    }
                }
                else
                {
                    View.pageUrl = "javascript:WELLEVANPage.ArticleCall('{0}')";
                    View.artList = WELLEVAN.Data.Business.ArticleData.GetPageArticle(View.startIndex, View.pageSize, CacheDuration.Long);
                }

                // Reached only from the category, user, selected, date and default branches; the
                // search and tag branches return without calling the base method.
                base.OnViewLoaded();
            }

        }
    }
}
