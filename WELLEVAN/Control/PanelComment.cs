/*
 * Sidebar panel for recent comments. It supplies a localized title and falls back to
 * DefaultCommentTemplate when the page gives no ItemTemplate.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WELLEVAN.Control
{
    /// <summary>
    /// 边栏用户模块，例如留言、登录注册、最新文章等等
    /// 请从PanelModules继承
    /// </summary>
    public class PanelComment : PanelModule
    {

        [TemplateContainer(typeof(DefaultCommentTemplate)), PersistenceMode(PersistenceMode.InnerProperty)]
        public override ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
            get
            {
                return base.ItemTemplate;
            }
        }

        public override string Title
        {
            set
            {
                base.Title = value;
            }
            get
            {
                // Returns lang["recent_comments"] whatever was assigned; the setter only stores
                // the value in the base.
                return lang["recent_comments"];
            }
        }


        protected override void CreateChildControls()
        {
            // Assigned before base.CreateChildControls so that a template exists when the base
            // builds children.
            if (ItemTemplate == null)
                ItemTemplate = new DefaultCommentTemplate();
            base.CreateChildControls();
        }
    }
}
