/*
 * Checks site behaviour end to end: URL rewriting against the shipped SiteUrls.config, UBB-to-HTML
 * conversion, word filtering, comment and search-link encoding, password hashing, security codes
 * and zip extraction. Tests that reach the database or configuration call TestDb.Ready first, so
 * the schema and DataDirectory exist before DbProvider is used. Several tests change shared static
 * state: HttpContext.Current, word filter rows and a BlogInfo setting. Each one restores that
 * state in a finally block, and the assembly disables parallel test runs so these changes never
 * overlap.
 */
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Xml;
using WELLEVAN.Data;
using WELLEVAN.Entity;
using WELLEVAN.Security;
using WELLEVAN.Text;
using WELLEVAN.Urls;
using Xunit;

namespace WELLEVAN.Tests
{
    public class WebTests
    {
        /// <summary>
        /// Builds a request context from a site-relative URL by splitting off the query. For
        /// example, "/category/3.aspx?page=2" gives the query "page=2". Response output goes to
        /// TextWriter.Null, so anything written is discarded.
        /// </summary>
        private static HttpContext Context(string url)
        {
            int index = url.IndexOf('?');
            string query = index < 0 ? string.Empty : url.Substring(index + 1);
            return new HttpContext(new HttpRequest(string.Empty, "http://localhost" + url, query), new HttpResponse(TextWriter.Null));
        }

        /// <summary>
        /// A null expectation means the URL is left unrewritten, as for "/default.aspx" and a
        /// stylesheet path.
        /// </summary>
        [Theory]
        [InlineData("/article/5.aspx", "/article.aspx?id=5")]
        [InlineData("/category/3.aspx?page=2", "/default.aspx?catID=3&page=2")]
        [InlineData("/guestbook.aspx", "/gbook.aspx")]
        [InlineData("/archive/2008-03.aspx", "/default.aspx?date=2008-03")]
        [InlineData("/", "/default.aspx")]
        [InlineData("/default.aspx", null)]
        [InlineData("/styles/default/styles.css", null)]
        public void FriendlyUrlIsRewrittenToItsPage(string url, string expected)
        {
            XmlDocument doc = new XmlDocument();
            // The rules are loaded from the real SiteUrls.config, so these cases test that file as
            // well as the provider.
            doc.Load(Path.Combine(TestDb.WebRoot, "SiteUrls.config"));
            UrlsData data = new UrlsData(doc, "/");
            var provider = new WELLEVAN.Provider.UrlReWriteProvider(data.LocationSet, data.LocationFilter);

            Assert.Equal(expected, provider.GetRewrittenUrl(Context(url)));
        }

        [Fact]
        public void UbbIsConvertedAndHtmlEncoded()
        {
            TestDb.Ready();
            // HtmlSafe runs before UBBToHTML, so the script tag stays encoded while the UBB tags
            // are still converted.
            string html = HtmlHelper.UBBToHTML(HtmlHelper.HtmlSafe("[b]你好[/b]<script>\n[url]http://a.com/[/url][swf]/a%27b.swf[/swf]"));

            Assert.Contains("<B>你好</B>", html);
            Assert.Contains("&lt;script&gt;<br/>", html);
            Assert.Contains("<A href=\"http://a.com/\" target=\"_blank\">", html);
            // The %27 inside the swf path is expected as %2527, meaning its percent sign is
            // encoded once more.
            Assert.Contains("','/a%2527b.swf','400'", html);
            // Both the http and the https address count, giving 2.
            Assert.Equal(2, HtmlHelper.CheckHyperlinkCount("http://a.com https://b.com"));
        }

        [Fact]
        public void WordFilterReplacesAndBlocksWords()
        {
            TestDb.Ready();
            // In these cases Mode 1 replaces the text, while Mode 0 makes WordFilter report no
            // match.
            int id = DbProvider.Instance().InsertWordFilter(new WordFilter { Mode = 1, Text = "坏话", Replace = "**", RegExp = false });
            int block = DbProvider.Instance().InsertWordFilter(new WordFilter { Mode = 0, Text = "禁词", Replace = "", RegExp = false });
            // RegExp is false and the pattern holds regex metacharacters, so this checks that the
            // text is matched literally.
            int sign = DbProvider.Instance().InsertWordFilter(new WordFilter { Mode = 1, Text = @"价\格$", Replace = "**", RegExp = false });
            try
            {
                bool match;
                Assert.Equal("这是**。", LBSTextHelper.WordFilter("这是坏话。", out match));
                Assert.True(match);
                Assert.Equal("这是**。", LBSTextHelper.WordFilter(@"这是价\格$。", out match));
                LBSTextHelper.WordFilter("这是禁词。", out match);
                Assert.False(match);
            }
            finally
            {
                // The rows are deleted even if an assertion fails, so later tests run with no
                // leftover filters.
                DbProvider.Instance().DeleteWordFilter(id);
                DbProvider.Instance().DeleteWordFilter(block);
                DbProvider.Instance().DeleteWordFilter(sign);
            }
        }

        [Fact]
        public void CommentAuthorIsEncodedInNameAndQuoteLink()
        {
            TestDb.Ready();
            HttpContext.Current = Context("/article.aspx?id=1");
            // An identity with an empty name is set as User before the comment is rendered.
            HttpContext.Current.User = new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity(""), null);
            try
            {
                string html = WELLEVAN.Web.ViewHelp.RenderComment(new Comment { CommentID = 1, Author = "<b>o'k", Content = "c", UbbFlags = "111111", IP = "" });
                Assert.Contains("doQuote('comm_1','%5Cu003cb%5Cu003eo%5Cu0027k')", html);
                Assert.Contains("<b>&lt;b&gt;o&#39;k*</b>", html);
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>
        /// Stub view for the search case. q holds a quote and a "{1}" placeholder, which would
        /// break the string.Format below unless they are encoded.
        /// </summary>
        class SearchList : WELLEVAN.Views.IContentView
        {
            public IPagedCollection<Article> artList { get; set; }
            public int startIndex { get { return 1; } }
            public int pageSize { get { return 10; } }
            public string pageUrl { get; set; }
            public string q { get { return "o'k{1}"; } }
            public string tag { get { return null; } }
            public int cat { get { return 0; } }
            public int user { get { return 0; } }
            public string selected { get { return null; } }
            public string date { get { return null; } }
        }

        [Fact]
        public void SearchPageLinkEncodesTheSearchText()
        {
            TestDb.Ready();
            SearchList list = new SearchList();
            new WELLEVAN.Views.ContentPresenter { View = list }.OnViewLoaded();
            // pageUrl is a format string that takes the page number. Here 2 is substituted, and
            // the braces from the search text appear as %7B and %7D.
            Assert.Equal("javascript:WELLEVANPage.ArticleCall('2','q','o%5Cu0027k%7B1%7D')", string.Format(list.pageUrl, 2));
        }

        [Fact]
        public void PasswordHashIsUpperHexSha1()
        {
            // Uppercase hex SHA-1 of "admin", 40 characters.
            Assert.Equal("D033E22AE348AEB5660FC2140AEC35850C4DA997", StringSecurity.StringToSHA1Hash("admin"));
        }

        [Fact]
        public void SecurityCodeIsCheckedOnceIgnoringCase()
        {
            TestDb.Ready();
            HttpContext.Current = Context("/Blog/ajaxpage.aspx");
            // A session is attached because the security code is read from Session under
            // Validatenumimage.SessionKey.
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("s",
                new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 1, true,
                HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // The setting object is changed in place, so its old value is saved here and put back
            // in finally.
            Setting setting = BlogInfo.Instance().GetSetting("enableSecurityCode");
            int enabled = setting.Value0;
            setting.Value0 = 1;
            try
            {
                HttpContext.Current.Session[Validatenumimage.SessionKey] = "ab12";
                // "AB12" passes against "ab12", so case is ignored. The repeat with the same code
                // throws, so a code works only once.
                StringSecurity.CheckSecurityCode("AB12");
                Assert.Throws<System.Exception>(() => StringSecurity.CheckSecurityCode("AB12"));
                HttpContext.Current.Session[Validatenumimage.SessionKey] = "ab12";
                Assert.Throws<System.Exception>(() => StringSecurity.CheckSecurityCode("ab13"));
            }
            finally
            {
                setting.Value0 = enabled;
                HttpContext.Current = null;
            }
        }

        [Fact]
        public void UnZipExtractsIntoTheFolderOnly()
        {
            string dir = Path.Combine(TestDb.Folder, "unzip");
            Directory.CreateDirectory(dir);
            using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(Path.Combine(dir, "a.zip"))))
            {
                foreach (string name in new[] { "sub/a.txt", "../evil.txt" })
                {
                    zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry(name));
                    byte[] text = System.Text.Encoding.UTF8.GetBytes("text of " + name);
                    zip.Write(text, 0, text.Length);
                }
            }

            Assert.True(WELLEVAN.Utility.UnZipClass.UnZipFile("a.zip", dir));
            Assert.Equal("text of sub/a.txt", File.ReadAllText(Path.Combine(dir, "sub", "a.txt")));
            Assert.False(File.Exists(Path.Combine(TestDb.Folder, "evil.txt")));
            // The instance UnZip method takes an array of the zip path and a target folder ending
            // in a slash.
            new WELLEVAN.Utility.UnZipClass().UnZip(new[] { Path.Combine(dir, "a.zip"), Path.Combine(dir, "x") + "/" });
            Assert.Equal("text of sub/a.txt", File.ReadAllText(Path.Combine(dir, "x", "sub", "a.txt")));
        }
    }
}
