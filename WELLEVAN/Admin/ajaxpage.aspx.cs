/*
 * Admin page code-behind with an empty load handler and a protected AdminCallBack field that the
 * page's markup can reach.
 */
using System;
using System.Web;
using System.Web.UI;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Web;
using WELLEVAN.Web.UI;

namespace WELLEVAN.Admin
{
    public partial class ajaxpage : System.Web.UI.Page
    {
        #region 变量

        protected AdminCallBack admin;

        #endregion

        #region 页面加载

        protected void Page_Load(object sender, EventArgs e)
        {
        }


        #endregion




    }
}
