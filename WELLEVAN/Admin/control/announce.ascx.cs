/*
 * Loads the blog's announcement settings into the admin form on every load: the checkbox is ticked
 * when BlogInfo.AnnounceShow equals 1, and the textarea gets the current announcement text.
 */
using System;
using System.Web.UI.HtmlControls;

using WELLEVAN.Control;
using WELLEVAN.Entity;
using WELLEVAN.Data;
using WELLEVAN.Data.Business;

namespace WELLEVAN.Admin.control
{
    public class announce : BaseUserControl
    {
        protected HtmlInputCheckBox show;
        protected HtmlTextArea message;

        protected void Page_Load(object sender, EventArgs e)
        {
            show.Checked = BlogInfo.AnnounceShow ==1 ? true : false;
            message.Value = BlogInfo.Announce;
        }
    }
}
