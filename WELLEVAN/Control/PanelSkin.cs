/*
 * Provides the skin-switching sidebar panel. PanelSkin installs DefaultSkinTemplate when markup
 * gives no ItemTemplate, and that template adds a single SkinDropDownList to the container. The
 * Title getter returns a fixed Chinese heading rather than a language resource.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using WELLEVAN.Resources;

namespace WELLEVAN.Control
{
    public class PanelSkin : PanelModule
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(DefaultSkinTemplate))]
        public override ITemplate ItemTemplate
        {
            get
            {
                return base.ItemTemplate;
            }
            set
            {
                base.ItemTemplate = value;
            }
        }

        public override string Title
        {
            get
            {
                return "切换皮肤";
            }
            set
            {
                base.Title = value;
            }
        }

        protected override void CreateChildControls()
        {
            if (ItemTemplate == null)
                ItemTemplate = new DefaultSkinTemplate();

            base.CreateChildControls();
        }
    }
    /// <summary>
    /// 模板
    /// </summary>
    public class DefaultSkinTemplate : ITemplate
    {
        /// <summary>
        /// The template contributes exactly one child, the SkinDropDownList, with no wrapping
        /// markup.
        /// </summary>
        public void InstantiateIn(System.Web.UI.Control container)
        {
            container.Controls.Add(new SkinDropDownList());
        }
    }
}
