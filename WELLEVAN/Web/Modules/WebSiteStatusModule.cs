/*
 * HTTP module that hooks BeginRequest to stop requests while application state marks the site
 * closed.
 */
using System;
using System.Web;

namespace WELLEVAN.Web.Modules
{
    /*
     * 此类实现了Web应用程序的开启和关闭状态
     * 当应用程序状态中存在NlbsSiteClosed标记时，非管理员的每次请求都会在BeginRequest事件中
     * 返回“网站已经关闭”的信息，并阻止继续运行。
     */
    public class WebSiteStatusModule :IHttpModule
    {
        #region IHttpModule 成员

        public void Dispose()
        {
           
        }

        public void Init(HttpApplication context)
        {
            context.BeginRequest += new EventHandler(context_BeginRequest);
        }

        void context_BeginRequest(object sender, EventArgs e)
        {
            // Only the presence of the WellevanSiteClosed entry matters, not its value. Users with
            // GroupID 1 still get through, and Response.End stops all further processing of the
            // request.
            if (HttpContext.Current.Application["WellevanSiteClosed"] != null && BlogInfo.Instance().CurrentUser.GroupID != 1)
            {
                HttpContext.Current.Response.Clear();
                HttpContext.Current.Response.Write("网站已经关闭");
                HttpContext.Current.Response.End();
            }
        }
        #endregion
    }
    
}
