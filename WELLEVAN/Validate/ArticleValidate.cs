/*
 * Checks whether the current request may post an article, and whether the article's required
 * fields, category and title are acceptable. Failures are not thrown. Each check writes or appends
 * a message to the inherited Error, so the caller reads Error after running the checks. Field
 * values come from the article held by the post view passed to the constructor.
 */
using System;
using WELLEVAN.Data;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Views;
using System.Web;

namespace WELLEVAN.Validate
{
    public class ArticleValidate : ValidateTemplete<Article>
    {
        IPostArticleView articleAction;

        public ArticleValidate(IPostArticleView articleAction)
        {
            this.articleAction = articleAction;
        }

        public override void checkPower()
        {
            if (!HttpContext.Current.Request.IsAuthenticated)
            {
                Error = "没有登陆,请登陆"; 
                return;
            }
            // Reached only when logged in. A Post level of 0 or 1 is refused; 2 and above may
            // post.
            if (power.Post < 2)
            { 
                Error = "没有发布的权限"; 
            }
        }

        public override void checkArgument()
        {
            checkRequireField();
        }

        private void checkRequireField()
        {
            Article art = articleAction.currentArticle;
            string[] tests = new string[] { art.CategoryID.ToString(), art.Title, art.Content0 };
            foreach (string test in tests)
            {
                // Each blank entry appends the message again, so two blank fields leave it in
                // Error twice.
                if (string.IsNullOrEmpty(test.Trim()))
                {
                    this.Error += "请填写所有必填栏目.";
                }
            }
        }

        public void checkCategory()
        {
            Article art = articleAction.currentArticle;
            Category cat = CategoryData.GetCategoryByID(art.CategoryID);
            if (cat == null)
            {
                Error += "分类不存在.";
            }
            if (art.Title.Trim().Length < 1 || art.Title.Trim().Length > 255)
            {
                Error += "标题长度在1-255之间.";
            }
        }

        public override void checkEntity()
        {
        }

        public override void checkPowerAgain()
        {
        }
    }
}
