/*
 * Builds one URL rewrite provider from the application's SiteUrls.config and keeps it in the
 * ASP.NET cache under "SiteUrls", so later Instance calls reuse it instead of reloading the XML.
 */
using System.Web;
using System.Xml;
using WELLEVAN.Urls;

namespace WELLEVAN.Provider
{
    public class UrlReWriteProvider : WELLEVAN.Urls.UrlReWriteProvider
    {
        private static readonly object lockedObject;    
       
        public UrlReWriteProvider(LocationSet locations, string fileExpression)
            : base(locations, fileExpression)
        { }

        static UrlReWriteProvider()
        {
            UrlReWriteProvider.lockedObject = new object();
        }
        public static UrlReWriteProvider Instance()
        {
            UrlReWriteProvider reWriteProvider;
            if (HttpContext.Current.Cache["SiteUrls"] == null)
            {
                XmlDocument urlsDoc = new XmlDocument();
                // The file name is appended directly to PhysicalApplicationPath, so the path
                // relies on that value ending in a directory separator.
                urlsDoc.Load(HttpContext.Current.Request.PhysicalApplicationPath +"SiteUrls.config");
    
                UrlsData urlData = new UrlsData(urlsDoc, HttpContext
                                    .Current.Request.ApplicationPath);

                reWriteProvider = new UrlReWriteProvider(urlData.LocationSet, urlData.LocationFilter);

                // No dependency or expiry is given, so edits to SiteUrls.config take effect only
                // after this entry leaves the cache.
                HttpContext.Current.Cache.Insert("SiteUrls", reWriteProvider);
            }
            else
            {
                reWriteProvider = (UrlReWriteProvider)HttpContext.Current.Cache["SiteUrls"];
            }
          
           return reWriteProvider;
        }
    }
}
