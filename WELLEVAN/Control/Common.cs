/*
 * Holds three separate page helpers. The first is a bool parser that accepts text or digits. The
 * second is a drop-down that lists each folder under the site's styles directory as a skin;
 * picking one points the master page's stylesheet link at it and stores it in a skin cookie. The
 * third is a status panel that uses a built-in template when markup gives none. The drop-down
 * reads the styles folder each time it is constructed. On both runtimes, a selection is applied
 * through OnTextChanged.
 */
using System;
using System.Web;
using System.Web.Security;
using WELLEVAN.Text;
using WELLEVAN.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using WELLEVAN.Entity;
using Entities=WELLEVAN.Entity;


/// <summary>
/// The common controls and variable
/// </summary>
using WELLEVAN.Control;
using WELLEVAN.Resources;
using WELLEVAN.WebControls.UI;
using WELLEVAN.Data.Business;
using WELLEVAN.Data;
namespace WELLEVAN.Control
{  
    public class Utils
    {
        /// <summary>
        /// 解析字符串为bool。
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static bool ParseBool(object o, bool defaultValue){
            // Null or empty input returns the default instead of failing, e.g. ParseBool(null,
            // true) gives true; whitespace is not treated as empty.
            if(o==null||o.ToString()==""){
                return defaultValue;
            }
            // Matching ignores case, so "TRUE" and "True" give true; any other text, such as "yes"
            // or " ", throws FormatException.
            string bools = o.ToString().ToLower();
            switch(bools){
                case "true":
                case "1":
                    return true;
                case "false":
                case "0":
                    return false;
                default:
                    throw new System.FormatException("'"+o.ToString()+"' can not be parsed as a bool.");
            }
        }
    }
}
namespace WELLEVAN.Control
{   
    /// <summary>
    /// Skin Control
    /// </summary>
    public class SkinDropDownList:DropDownList
    {
        public SkinDropDownList()
        {
            // Item 0 is the default skin and item 1 is a separator whose value equals its text, so
            // folder skins start at index 2.
            Items.Add(new ListItem("默认界面", "styles/evergreen/styles.css"));
            Items.Add(new ListItem("---------------------"));

            // Each subfolder becomes an item named after the folder, whose value is the relative
            // path to that folder's styles.css.
            string[] directories = System.IO.Directory.GetDirectories(HttpContext.Current.Request.PhysicalApplicationPath + "styles");
            foreach (string directory in directories)
            {
                ListItem li = new ListItem(System.IO.Path.GetFileName(directory), "styles/" + System.IO.Path.GetFileName(directory) + "/styles.css");
                Items.Add(li);
            }
            // Starting on the separator means no real skin is selected, and OnTextChanged ignores
            // index 1.
            this.SelectedIndex = 1;
            this.AutoPostBack = true;
        }

        // Mono raises only SelectedIndexChanged for a new selection; .NET raises TextChanged after it.
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (Type.GetType("Mono.Runtime") != null)
                OnTextChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Only the separator is skipped; any other choice is applied, including the default at
            // index 0.
            if (SelectedIndex!= 1)
            {
                // The master page must contain an HtmlLink with ID "skin" for the href to be set.
                HtmlLink hlink = (HtmlLink)Page.Master.FindControl("skin");
                hlink.Href = SelectedItem.Value;
                // The cookie gets the path with a leading slash, e.g. "/styles/blue/styles.css",
                // while the link href stays relative.
                WELLEVAN.Web.Cookie.SetSkinCookie("/" + SelectedItem.Value);
            }
        }
    }
}

namespace WELLEVAN.Control
{
    public class PanelStatus : PanelModule
    {
        [PersistenceMode(PersistenceMode.InnerProperty),TemplateContainer(typeof(DefaultCategoryTemplate))]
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
                // The getter always returns the "stats" entry from lang, so a Title set in markup
                // is stored in the base but never returned here.
                return lang["stats"];
            }
            set
            {
                base.Title = value;
            }
        }
        protected override void CreateChildControls()
        {
            // The fallback is assigned before the base call, so the base always sees a non-null
            // ItemTemplate.
            if (this.ItemTemplate == null)
                ItemTemplate = new DefaultStatusTemplate();
            base.CreateChildControls();
        }
    }

 
}
