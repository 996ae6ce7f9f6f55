/*
 * Loads UI strings for the blog's configured language from the XML files in
 * App_Data/Language/<language>. The merged name-to-text dictionary is kept in the shared content
 * cache. Instance refreshes the static dictionary from the cache on each call, so after the cache
 * entry expires the next call reads the files again. GetResource reads that dictionary.
 */
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Xml;
using WELLEVAN.Utility;
namespace WELLEVAN.Resources
{
    public class Language
    {
        private static Dictionary<string, string> languages;
        private static Language language;
        public static Language Instance()
        {
            if (language == null)
            {
                language = new Language();
            }
            languages = language.getLanguage();
            return language;
        }
        public string GetResource(string key)
        {
            // A name found in no file makes the indexer throw KeyNotFoundException.
            return languages[key];
        }

        public Dictionary<string, string> getLanguage()
        {
            Dictionary<string, string> lang;
            ContentCache cache = ContentCache.Instantiate();
            if (cache["nlbslanguage"] == null)
            {
                lang = new Dictionary<string, string>();
                string lan = BlogInfo.Instance().Language;
                string strpath = HttpContext.Current.Server.MapPath(string.Format("/App_Data/Language/{0}", lan));
                FileInfo[] files = FileHelp.GetFiles(strpath);
                foreach (FileInfo fi in files)
                {
                    var doc = new XmlDocument();
                    // No external resources are resolved while each file loads.
                    doc.XmlResolver = null;
                    doc.Load(fi.FullName);
                    XmlNode nodeitem = doc.DocumentElement;
                    foreach (XmlNode node in nodeitem.ChildNodes)
                    {
                        if (node.NodeType == XmlNodeType.Element)
                        {
                            // Each child element's name attribute becomes the key, and a name
                            // repeated across files keeps the text read last.
                            lang[node.Attributes["name"].Value] = node.InnerText;
                        }
                    }
                }
                cache.Insert("nlbslanguage", lang, CacheDuration.Long);
            }
            else
            {
                lang = (Dictionary<string, string>)cache["nlbslanguage"];
            }
            return lang;
        }
    }
}
