/*
 * View contract for a paged article list. The presenter reads paging and filter values and writes
 * artList and pageUrl.
 */
using WELLEVAN.Entity;

namespace WELLEVAN.Views
{
    public interface IContentView
    {
        IPagedCollection<Article> artList { get; set; }
        int startIndex { get; }
        int pageSize { get; }
        string pageUrl { get; set; }
        string q { get; }
        string tag { get; }
        int cat { get; }
        int user { get; }
        string selected { get; }
        string date { get; }
    }
}
