/*
 * Renders the category sidebar panel. PanelCategory is a PanelModule that installs
 * DefaultCategoryTemplate when markup supplies no ItemTemplate, and then lets the base build its
 * children. DefaultCategoryTemplate writes the list as literal HTML in this order: an index link,
 * one item per category from CategoryData, then a tag cloud link. Each category item shows the
 * article count and an RSS link, plus a lock icon when the category is locked. Each link carries
 * both a rewritten href and a separate onclick value from UrlFormatsProvider.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Web;

namespace WELLEVAN.Control
{
    /// <summary>
    /// The ItemTemplate override only adds the template attributes, so the template can be written
    /// as an inner element typed against DefaultCategoryTemplate; the value itself is kept by the
    /// base.
    /// </summary>
    public class PanelCategory : PanelModule
    {
        /// <summary>
        /// 添加模板功能
        /// </summary>
        [TemplateContainer(typeof(DefaultCategoryTemplate))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public override ITemplate ItemTemplate
        {
            get
            {
                return base.ItemTemplate;
            }
            set
            {
                base.ItemTemplate = value;
            }
        }

        public override string Title
        {
            get
            {
                return lang["categories"];
            }
            set
            {
                base.Title = value;
            }
        }

        /// <summary>
        /// The built-in list is used only when no template was set, so a template supplied by the
        /// page always wins.
        /// </summary>
        protected override void CreateChildControls()
        {
            //如果没有定义处理方式按照默认方式
            if (ItemTemplate == null)
                ItemTemplate = new DefaultCategoryTemplate();

            base.CreateChildControls();
        }
    }
    
    /// <summary>
    /// 排列栏目的内置模板
    /// </summary>
    public class DefaultCategoryTemplate : ITemplate
    {
        /// <summary>
        /// The list is built purely from LiteralControls, so the opening ul, each li and the
        /// closing ul are separate controls, and every li must be closed inside the loop for the
        /// markup to balance.
        /// </summary>
        public void InstantiateIn(System.Web.UI.Control container)
        {
            container.Controls.Add(new LiteralControl("<ul>"));
            container.Controls.Add(new LiteralControl(
                string.Format("<li><a href=\"{1}\" onclick=\"{2}\"><b>{0}</b></a></li>",
                WELLEVAN.Resources.Language.Instance().GetResource("index"),
                ReWriteUrls.Instance().Index(),
                UrlFormatsProvider.Instance().Index())));

            // A null result is tolerated: the list then holds only the index and tag cloud items.
            IList<Category> list =  CategoryData.GetCategory();
            if (list != null)
            {
                string hstrItem;
                foreach (Category category in list)
                {
                    //每个栏目默认放在一个li里面
                    container.Controls.Add(new LiteralControl("<li>"));
                    //栏目链接、栏目名称、文章数、rss链接、点击时的ajax地址
                    string strTemp = "<a href=\"{0}\" onclick=\"{4}\">{1}[{2}] {3}</a>";
                    // Placeholder order differs from array order: {0} href, {1} name, {2} count,
                    // {3} RSS markup, {4} onclick. For a category named News with ID 5 and 12
                    // articles, the text reads News[12], followed by the getRssLink anchor
                    // pointing at /feed.aspx?cat=5.
                    object[] strObj = new object[5];
                    strObj[0] = ReWriteUrls.Instance().ArticleCategoryUrl(category.CategoryID);
                    strObj[1] = category.Name;
                    strObj[2] = category.ArticleCount.ToString();
                    strObj[3] = getRssLink(category.CategoryID);
                    strObj[4] = UrlFormatsProvider.Instance().ArticleCategoryUrl(category.CategoryID);
                    hstrItem = string.Format(strTemp, strObj);
                    container.Controls.Add(new LiteralControl(hstrItem));
                    //如果此栏目是锁定的，就加上锁定icon
                    if (category.Locked)
                    {
                        // The lock image goes after the link but before the closing li, and its
                        // alt text comes from the 'selected' language entry.
                        container.Controls.Add(
                            new LiteralControl(string.Format("<img src=\"/styles/default/images/icon_lock.gif\" alt=\"{0}\" />",
                            WELLEVAN.Resources.Language.Instance().getLanguage()["selected"])));
                    }
                    container.Controls.Add(new LiteralControl("</li>"));//关掉标签
                }
            }
            container.Controls.Add(new LiteralControl(string.Format("<li><a href=\"#\" onclick=\"{0}\">标签云</a></li>",
                UrlFormatsProvider.Instance().TagCloud())));
            container.Controls.Add(new LiteralControl("</ul>"));
        }
        /// <summary>
        /// 获取栏目所指向哪个RSS feed的链接
        /// </summary>
        /// <returns></returns>
        public string getRssLink(int categoryID)
        {
            // Returns a complete anchor wrapping an RSS image, which is embedded in the category
            // link text. The ID goes unformatted into the query string, so 5 gives
            // /feed.aspx?cat=5.
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("<a href=\"/feed.aspx?cat={0}\" title=\"Words++ RSS Feed\" target=\"_blank\">", categoryID));
            sb.Append("<img src=\"/styles/default/images/rss.png\" class=\"meta-button\" alt=\"Words++ RSS Feed\" />");
            sb.Append("</a>");
            return sb.ToString();
        }
    }
}
