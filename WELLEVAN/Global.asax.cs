/*
 * Handles application events: each request may have its URL rewritten by UrlReWriteProvider, and
 * application state counts total sessions and sessions currently online. Both counters start at
 * zero on application start. They are changed only between Application.Lock and UnLock, so
 * concurrent sessions cannot interleave their read and write.
 */
namespace WELLEVAN
{
    using WELLEVAN.Provider;
    using System;
    using System.Web;

    public class Global : HttpApplication
    {
        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {
        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            UrlReWriteProvider provider = UrlReWriteProvider.Instance();
            string rewrittenUrl = provider.GetRewrittenUrl(base.Context);
            if (rewrittenUrl != null)
            {
                string query = null;
                // Splits at the first '?'. "/a.aspx?id=3" gives "/a.aspx" and "id=3", "/a.aspx?"
                // gives an empty query, and no '?' leaves the query null.
                int index = rewrittenUrl.IndexOf('?');
                if (index >= 0)
                {
                    query = (index < (rewrittenUrl.Length - 1)) ? rewrittenUrl.Substring(index + 1) : string.Empty;
                    rewrittenUrl = rewrittenUrl.Substring(0, index);
                }
                provider.RewriteUrl(HttpContext.Current, rewrittenUrl, query);
            }
        }

        protected void Application_End(object sender, EventArgs e)
        {
        }

        protected void Application_Error(object sender, EventArgs e)
        {
        }

        protected void Application_Start(object sender, EventArgs e)
        {
            base.Application.Lock();
            base.Application["TotalCount"] = 0;
            base.Application["OnLine"] = 0;
            base.Application.UnLock();
        }

        protected void Session_End(object sender, EventArgs e)
        {
            base.Application.Lock();
            base.Application["OnLine"] = int.Parse(base.Application["OnLine"].ToString()) - 1;
            base.Application.UnLock();
        }

        protected void Session_Start(object sender, EventArgs e)
        {
            // A one-minute timeout means, with in-process session state, Session_End and its
            // OnLine decrement come after one idle minute.
            base.Session.Timeout = 1;
            base.Application.Lock();
            base.Application["TotalCount"] = int.Parse(base.Application["TotalCount"].ToString()) + 1;
            base.Application["OnLine"] = int.Parse(base.Application["OnLine"].ToString()) + 1;
            base.Application.UnLock();
        }
    }
}
