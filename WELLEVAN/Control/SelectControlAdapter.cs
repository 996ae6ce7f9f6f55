/*
 * Localizes HtmlSelect option texts of the form $R{key} before rendering, then renders through
 * RewriteFormHtmlTextWriter2 so that name and id become the control's ID.
 */
using System;
using System.Web.UI;
using System.Web.UI.Adapters;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using WELLEVAN.Resources;

namespace WELLEVAN.Control
{
    public class SelectControlAdapter : ControlAdapter
    {
        public HtmlSelect select;
        protected override void Render(HtmlTextWriter writer)
        {
        
            if (Control is HtmlSelect)
            {

                 select = Control as HtmlSelect;
                 foreach (ListItem item in select.Items)
                {
                    if (item.Text.StartsWith("$R{") && item.Text.EndsWith("}"))
                    {
                        // Every "$R{" and "}" is removed and the rest lowercased, so "$R{Yes}"
                        // looks up "yes". An empty or null result leaves the text unchanged.
                        string resource = ResourceManager.GetString(item.Text.Replace("$R{", "").Replace("}", "").ToLower());
                        if (!String.IsNullOrEmpty(resource))
                        {
                            item.Text = resource;
                        }
                    }
                }

            }
            base.Render(new RewriteFormHtmlTextWriter2(writer,select ));
            
        }
    }
}
