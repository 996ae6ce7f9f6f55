/*
 * Renders every non-hidden widget as a panel div. Placeholder tags in each widget's content are
 * expanded into HTML rendered from controls listed in the widget XML. Each child of the WidgetList
 * element names a tag (Name) and a control (ClassName), plus an Assembly for compiled controls.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Web;
using System.Xml;
using System.Reflection;


namespace WELLEVAN.Control
{
    public partial class PanelList : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            XmlDocument doc = SiteConfig.GetWidgetXml();
            // Each child node must carry Name and ClassName attributes; if one is missing, the
            // Attributes lookup returns null and reading Value throws.
            XmlNodeList list = doc.SelectSingleNode("WidgetList").ChildNodes;
            List<Widget> widgets = WidgetData.GetWidget().FindAll(w => !w.Hidden);

            foreach (Widget widget in widgets)
            {
                string content = (string)widget.Content.Clone();

                foreach (XmlNode node in list)
                {
                    string nameTag = node.Attributes["Name"].Value;
                    if (content.Contains(nameTag))
                    {
                        string className = node.Attributes["ClassName"].Value;
                        string renderedHtml = string.Empty;
                        // A ClassName ending in ascx is loaded as a user control relative to the
                        // application path; any other value is created by type name from the
                        // node's Assembly and cast to a Control.
                        if (className.EndsWith("ascx"))
                        {
                            renderedHtml =
                                ViewManager.RenderView(
                                    this.LoadControl(RequestWrapper.ApplicationPath + "//" + className));

                        }
                        else
                        {
                          
                            Assembly assemblyInstance = Assembly.Load(node.Attributes["Assembly"].Value);
                            renderedHtml = ViewManager.RenderView((System.Web.UI.Control)assemblyInstance.CreateInstance(className));
                        }

                        // string.Replace swaps every occurrence, so a tag used twice shows the
                        // same rendered HTML twice.
                        content = content.Replace(nameTag, renderedHtml);
                    }
                }

                // The widget name becomes the div id and the title becomes the h5 heading.
                this.Controls.Add(new LiteralControl(
                    string.Format("<div id=\"{0}\" class=\"panel\"><h5>{1}</h5>{2}</div>",
                    widget.Name, widget.Title, content)));
            }
        }

    }
}
