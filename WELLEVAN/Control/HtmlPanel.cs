/*
 * A bare server control whose only member is an empty constructor.
 */
using System.Web;
using System.Web.UI;

namespace WELLEVAN.Control
{
    public class HtmlPanel : System.Web.UI.Control
    {
        public HtmlPanel()
        {
        }
    }
}
