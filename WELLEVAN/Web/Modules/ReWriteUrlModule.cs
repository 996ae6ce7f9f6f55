/*
 * HTTP module that, at the start of each request, asks UrlReWriteProvider for a rewritten URL.
 * When the provider returns one, the module splits it at the first '?' into path and query string
 * and passes both back to the provider to rewrite.
 */
using System;
using System.Web;
using WELLEVAN.Provider;

namespace WELLEVAN.Web.Modules
{
	/// <summary>
	/// Summary description for ReWriteUrlModule
	/// </summary>
	public class ReWriteUrlModule : IHttpModule
	{
		#region IHttpModule Members

	    public void Dispose()
	    {
	        // nothing to do
	    }

	    public void Init(HttpApplication context)
	    {
	        context.BeginRequest += context_BeginRequest;
	    }

	    #endregion

		void context_BeginRequest(object sender, EventArgs e) {

			UrlReWriteProvider provider = UrlReWriteProvider.Instance();
			string url = provider.GetRewrittenUrl(HttpContext.Current);
		    // A null URL leaves the request as it arrived.
		    if (url == null)
		        return;

			// Were there any querystring parameters?
			int indexOfQuestionMark = url.IndexOf('?');
            string queryString = null;
			if (indexOfQuestionMark >= 0) {
				// Yes - reconstruct the qsParams and path
                queryString = ( indexOfQuestionMark < url.Length-1 ) ? url.Substring(indexOfQuestionMark + 1) : string.Empty;
				url = url.Substring(0, indexOfQuestionMark);
			}
			provider.RewriteUrl(HttpContext.Current, url, queryString);


		}
	}
}
