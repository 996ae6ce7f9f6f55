/*
 * Names four message kinds: new or edited comments and guestbook entries.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace WELLEVAN.Control
{
    public enum MessageType
    {
        Comment,
        GusetBook,
        EditComment,
        EditGuestBook
    }
}
