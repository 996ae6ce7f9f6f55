/*
 * Fills the links panel with the raw markup that SiteConfig.GetLinks returns for the "FriendLink"
 * key.
 */
using System.Web.UI;
using System.Web.UI.WebControls;


namespace WELLEVAN.Control 
{
     public class DefaultLinkTemplate : ITemplate
    {
        public void InstantiateIn(System.Web.UI.Control container)
        {
            container.Controls.Add(new LiteralControl(SiteConfig.GetLinks("FriendLink")));//友情连接
        }

    }
}
