/*
 * Sidebar panel for friend links. The title comes from lang["links"], and DefaultLinkTemplate is
 * used when the page supplies no ItemTemplate.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace WELLEVAN.Control
{
    /// <summary>
    /// 边栏用户模块，例如留言、登录注册、最新文章等等
    /// 请从PanelModules继承
    /// </summary>
    [ToolboxData("<{0}:PanelLink runat=server></{0}:PanelLink>")]
    [DefaultProperty("Text")]
    public class PanelLink : PanelModule
    {

        [TemplateContainer(typeof(DefaultLinkTemplate))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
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
                // Returns lang["links"] whatever was assigned; the setter only stores the value in
                // the base.
                return lang["links"];
            }
        }


        protected override void CreateChildControls()
        {
            // Assigned before base.CreateChildControls so that a template exists when the base
            // builds children.
            if (ItemTemplate == null)
                ItemTemplate = new DefaultLinkTemplate();
            base.CreateChildControls();
        }

    }

}
