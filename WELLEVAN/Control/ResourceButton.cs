/*
 * Two controls that show text looked up by resource key. ResourceButton sets its caption during
 * PreRender, while Resource writes the looked-up string while rendering. Both keep the key in
 * ViewState and return an empty string when no key is set.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WELLEVAN.Control
{
    /// <summary>
    /// 多语言支持的按钮控件
    /// </summary>
    public class ResourceButton : System.Web.UI.WebControls.Button
    {
        public virtual string ResourceName
        {
            get
            {
                object back = ViewState["ResourceName"];
                if (back != null)
                {
                    return (string)back;
                }
                return "";
            }

            set
            {
                ViewState["ResourceName"] = value;
            }
        }
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Because this runs at PreRender, the lookup overwrites any Text set earlier in the
            // page cycle.
            this.Text = WELLEVAN.Resources.ResourceManager.GetString(this.ResourceName);
        }
    }

    /// <summary>
    /// 多语言支持的标准显示控件
    /// </summary>
    public class Resource : System.Web.UI.Control
    {
        public virtual string ResourceName
        {
            get
            {
                object back = ViewState["ResourceName"];
                if (back != null)
                {
                    return (string)back;
                }
                return "";
            }

            set
            {
                ViewState["ResourceName"] = value;
            }
        }
        protected override void Render(HtmlTextWriter writer)
        {
            // From here on, ResourceName holds the looked-up text instead of the key.
            this.ResourceName = WELLEVAN.Resources.ResourceManager.GetString(this.ResourceName);
            writer.Write(this.ResourceName);
            // Any child controls are written after the text.
            base.Render(writer);
        }
    }
}
