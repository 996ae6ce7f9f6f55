using System.Text.RegularExpressions;
using System.Xml;

namespace WELLEVAN.Urls
{
    /// <summary>
    /// 读取 SiteUrls.config：
    /// &lt;SiteUrls&gt;&lt;locations filter="需要改写的请求路径的正则"&gt;
    /// &lt;location name="" path="~/请求路径的正则" rewrite="~/实际页面?查询" /&gt;...
    /// "~/" 代表应用程序根目录，path 匹配整个路径
    /// </summary>
    public class UrlsData
    {
        /// <summary>
        /// Reads the rewrite rules from the SiteUrls XML document once and exposes them through
        /// LocationSet and LocationFilter. Each location's path becomes a regular expression
        /// anchored at both ends, with a leading "~/" replaced by the escaped application root.
        /// Each rewrite target gets the same root, unescaped. The root element must contain a
        /// locations element; without one, construction fails with a null reference.
        /// </summary>
        private readonly LocationSet locationSet = new LocationSet();
        private readonly string locationFilter;

        public UrlsData(XmlDocument urlsDoc, string applicationPath)
        {
            // Builds a root that always ends with exactly one slash: "/" stays "/", and "/blog" or
            // "/blog/" becomes "/blog/".
            string root = applicationPath.TrimEnd('/') + "/";
            XmlElement locations = (XmlElement)urlsDoc.DocumentElement.SelectSingleNode("locations");
            // GetAttribute returns an empty string when the attribute is absent, so a missing
            // filter yields an empty LocationFilter.
            locationFilter = locations.GetAttribute("filter");
            foreach (XmlElement location in locations.SelectNodes("location"))
            {
                string path = location.GetAttribute("path");
                string rewrite = location.GetAttribute("rewrite");
                // The root is escaped here because path is a regex, so characters in the
                // application path match literally. With root "/blog/", the path
                // "~/guestbook\.aspx" becomes "^/blog/guestbook\.aspx$". Paths without "~/" are
                // used as written.
                if (path.StartsWith("~/"))
                    path = Regex.Escape(root) + path.Substring(2);
                if (rewrite.StartsWith("~/"))
                    rewrite = root + rewrite.Substring(2);
                locationSet.Add("^" + path + "$", rewrite);
            }
        }

        public LocationSet LocationSet
        {
            get { return locationSet; }
        }

        public string LocationFilter
        {
            get { return locationFilter; }
        }
    }
}
