/*
 * Page that hosts the firstContent control article1. Its own load handler does nothing, so the
 * page's output comes from its controls and markup.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using WELLEVAN.Web.UI;
using WELLEVAN.Entity;
using WELLEVAN.Data.Business;
using WELLEVAN.Control;

namespace WELLEVAN
{
    public class article : System.Web.UI.Page
    {
        protected firstContent article1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
