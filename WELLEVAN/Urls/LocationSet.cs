/*
 * Keeps rewrite rules in order, each a compiled, case-insensitive regex paired with a target
 * template. Rewrite applies the first rule whose pattern matches the path.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;

namespace WELLEVAN.Urls
{
    /// <summary>
    /// SiteUrls.config 中的改写规则：请求路径的正则和对应的实际页面(可含 $1.. 引用分组)
    /// </summary>
    public class LocationSet
    {
        /// <summary>
        /// Insertion order is matching order, so a more specific pattern must be added before a
        /// broader one.
        /// </summary>
        private readonly List<KeyValuePair<Regex, string>> locations = new List<KeyValuePair<Regex, string>>();

        public void Add(string pattern, string rewrite)
        {
            locations.Add(new KeyValuePair<Regex, string>(
                new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled), rewrite));
        }

        /// <summary>
        /// 返回第一个匹配规则改写后的地址，没有匹配时返回null。分组的值经过URL编码后放入查询
        /// </summary>
        public string Rewrite(string path)
        {
            foreach (KeyValuePair<Regex, string> location in locations)
            {
                Match match = location.Key.Match(path);
                if (match.Success)
                {
                    // Each $n becomes group n of the path match, URL-encoded. For example, pattern
                    // ^/post/(\d+)$ with template /show.aspx?id=$1 turns /post/42 into
                    // /show.aspx?id=42.
                    return Regex.Replace(location.Value, @"\$(\d+)",
                        m => HttpUtility.UrlEncode(match.Groups[int.Parse(m.Groups[1].Value)].Value));
                }
            }
            return null;
        }
    }
}
