/*
 * Renders controls outside a normal page request. A control is put on a throwaway Page subclass
 * that allows rendering outside a server form, run through Server.Execute, and its HTML is
 * captured as a string. LoadControl uses the same subclass only to load a user control by path.
 */
using System.IO;
using System.Web;
using System.Web.UI;

namespace WELLEVAN.Web
{
    /// <summary>
    /// 在页面之外加载和呈现控件
    /// </summary>
    public static class ViewManager
    {
        /// <summary>
        /// 把控件放进一个空页面执行完整的生命周期(Init、Load、Render)，返回呈现的HTML
        /// </summary>
        public static string RenderView(System.Web.UI.Control control)
        {
            ViewPage page = new ViewPage();
            page.Controls.Add(control);
            StringWriter output = new StringWriter();
            // Passing false clears the form and query string collections for the executed page.
            HttpContext.Current.Server.Execute(page, output, false);
            return output.ToString();
        }

        /// <summary>
        /// 按虚拟路径加载用户控件(.ascx)
        /// </summary>
        public static System.Web.UI.Control LoadControl(string path)
        {
            return new ViewPage().LoadControl(path);
        }

        /// <summary>
        /// 控件不在服务器窗体中也可以呈现
        /// </summary>
        private class ViewPage : Page
        {
            public override void VerifyRenderingInServerForm(System.Web.UI.Control control)
            {
            }
        }
    }
}
