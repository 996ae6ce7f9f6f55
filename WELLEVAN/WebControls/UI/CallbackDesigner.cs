/*
 * Design-time support for a callback control: when the control renders no design-time markup, the
 * designer surface shows a placeholder box with a fixed caption.
 */
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.ComponentModel.Design;

namespace WELLEVAN.WebControls.UI
{
    [
        DefaultProperty("Text"),
        ToolboxData("<{0}:CallbackDesigner runat=server></{0}:CallbackDesigner>")
    ]
    public class CallbackDesigner : ControlDesigner
    {
        protected override string GetEmptyDesignTimeHtml()
        {
            return CreatePlaceHolderDesignTimeHtml("This is a CallBackControl");
        }
    }
}
