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
        private static HttpContext Context(string url)
        {
            int index = url.IndexOf('?');
            string query = index < 0 ? string.Empty : url.Substring(index + 1);
            return new HttpContext(new HttpRequest(string.Empty, "http://localhost" + url, query), new HttpResponse(TextWriter.Null));
        }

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
            doc.Load(Path.Combine(TestDb.WebRoot, "SiteUrls.config"));
            UrlsData data = new UrlsData(doc, "/");
            var provider = new WELLEVAN.Provider.UrlReWriteProvider(data.LocationSet, data.LocationFilter);

            Assert.Equal(expected, provider.GetRewrittenUrl(Context(url)));
        }

        [Fact]
        public void UbbIsConvertedAndHtmlEncoded()
        {
            TestDb.Ready();
            string html = HtmlHelper.UBBToHTML(HtmlHelper.HtmlSafe("[b]你好[/b]<script>\n[url]http://a.com/[/url]"));

            Assert.Contains("<B>你好</B>", html);
            Assert.Contains("&lt;script&gt;<br/>", html);
            Assert.Contains("<A href=\"http://a.com/\" target=\"_blank\">", html);
            Assert.Equal(2, HtmlHelper.CheckHyperlinkCount("http://a.com https://b.com"));
        }

        [Fact]
        public void WordFilterReplacesAndBlocksWords()
        {
            TestDb.Ready();
            int id = DbProvider.Instance().InsertWordFilter(new WordFilter { Mode = 1, Text = "坏话", Replace = "**", RegExp = false });
            int block = DbProvider.Instance().InsertWordFilter(new WordFilter { Mode = 0, Text = "禁词", Replace = "", RegExp = false });
            try
            {
                bool match;
                Assert.Equal("这是**。", LBSTextHelper.WordFilter("这是坏话。", out match));
                Assert.True(match);
                LBSTextHelper.WordFilter("这是禁词。", out match);
                Assert.False(match);
            }
            finally
            {
                DbProvider.Instance().DeleteWordFilter(id);
                DbProvider.Instance().DeleteWordFilter(block);
            }
        }

        [Fact]
        public void PasswordHashIsUpperHexSha1()
        {
            Assert.Equal("D033E22AE348AEB5660FC2140AEC35850C4DA997", StringSecurity.StringToSHA1Hash("admin"));
        }

        [Fact]
        public void SecurityCodeIsCheckedOnceIgnoringCase()
        {
            TestDb.Ready();
            HttpContext.Current = Context("/Blog/ajaxpage.aspx");
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("s",
                new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 1, true,
                HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            Setting setting = BlogInfo.Instance().GetSetting("enableSecurityCode");
            int enabled = setting.Value0;
            setting.Value0 = 1;
            try
            {
                HttpContext.Current.Session[Validatenumimage.SessionKey] = "ab12";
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
        }
    }
}
