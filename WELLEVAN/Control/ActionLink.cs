/*
 * Adds no markup of its own; rendering goes straight to the base control, which writes only the
 * child controls.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WELLEVAN.Control
{
    public class ActionLink : System.Web.UI.Control
    {    
        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);            
        }
    }
}
