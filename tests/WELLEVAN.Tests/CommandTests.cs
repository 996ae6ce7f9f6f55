using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Xml.Linq;
using WELLEVAN.Data;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Web.UI;
using Xunit;

namespace WELLEVAN.Tests
{
    /// <summary>
    /// Callback commands run through CallBackHelp / AdminCallBackHelp as the callback controls run them for a posted request.
    /// </summary>
    public class CommandTests : IDisposable
    {
        public CommandTests()
        {
            TestDb.Ready();
            HttpContext.Current = null;
            DbProvider.Instance();
            // The site's texts, read as Language reads them (it finds them through Server.MapPath, which needs the site).
            Dictionary<string, string> lang = new Dictionary<string, string>();
            foreach (string file in Directory.GetFiles(Path.Combine(TestDb.WebRoot, "App_Data/Language/zh-cn")))
                foreach (XElement item in XDocument.Load(file).Root.Elements())
                    lang[(string)item.Attribute("name")] = item.Value;
            ContentCache.Instantiate().Insert("nlbslanguage", lang, CacheDuration.Long);
        }

        public void Dispose()
        {
            HttpContext.Current = null;
        }

        /// <summary>
        /// The callback control's place on a host page, for a request posting the given form fields (name, value, ...)
        /// by the named user (null: a visitor).
        /// </summary>
        static System.Web.UI.Control Post(string userName, params string[] fields)
        {
            // Made while no HttpContext.Current is set: while one is, Mono reads configuration as a site's web.config.
            HttpContext.Current = null;
            Page page = new Page();
            // A worker request gives the application path the links are made from.
            HttpContext context = new HttpContext(new SimpleWorkerRequest("/", TestDb.WebRoot, "Blog/ajaxpage.aspx", "", TextWriter.Null));
            NameValueCollection form = context.Request.Form;
            typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, false, null);
            for (int i = 0; i < fields.Length; i += 2)
                form[fields[i]] = fields[i + 1];
            context.User = new GenericPrincipal(new GenericIdentity(userName ?? ""), new string[0]);
            HttpContext.Current = context;
            // What the page handler sets when it runs the page.
            typeof(Page).GetField("_context", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, context);
            typeof(Page).GetField("_request", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, context.Request);
            System.Web.UI.Control host = new System.Web.UI.Control();
            page.Controls.Add(host);
            return host;
        }

        /// <summary>Renders the loaded control as the callback control writes it to the response.</summary>
        static string Output(CallBackBase callBack)
        {
            callBack.ReadyControl.FindControl("x"); // creates child controls, as the page's PreRender does
            StringWriter text = new StringWriter();
            callBack.ReadyControl.RenderControl(new HtmlTextWriter(text));
            return text.ToString();
        }

        [Fact]
        public void ControlCommandRendersThePanel()
        {
            string html = Output(new CallBackHelp(Post(null), "panelCategory"));
            Assert.Contains("默认分类", html);
            Assert.Contains("panel-content", html);
        }

        [Fact]
        public void WordFilterCommandSavesAndDeletes()
        {
            new AdminCallBackHelp(Post("admin"), new string[] { "saveWordFilter", "", "", "", "", "", "坏词,**,false,1" });
            WordFilter filter = new List<WordFilter>(DbProvider.Instance().GetWordFilter()).Find(f => f.Text == "坏词");
            Assert.Equal("**", filter.Replace);

            new AdminCallBackHelp(Post("admin"), new string[] { "saveWordFilter", filter.WordFilterID.ToString(), "坏词", "#%2C#", "true", "0" });
            filter = DbProvider.Instance().GetWordFilterByID(filter.WordFilterID);
            Assert.Equal("#,#", filter.Replace); // AdminForm.save 把值中的逗号写作 %2C
            Assert.True(filter.RegExp);

            new AdminCallBackHelp(Post("admin"), new string[] { "deleteWordFilter", filter.WordFilterID.ToString() });
            Assert.DoesNotContain(DbProvider.Instance().GetWordFilter(), f => f.Text == "坏词");
        }

        [Fact]
        public void ListCommandsSaveASingleRow()
        {
            DbProvider db = DbProvider.Instance();
            CategoryData.InsertCategory(new Category { Name = "单行", Order = 9 });
            string cat = CategoryData.GetCategory().Find(c => c.Name == "单行").CategoryID.ToString();
            new AdminCallBackHelp(Post("admin"), new string[] { "saveCategory", cat, "单行%2C改", "false", "false", "9" });
            Assert.Equal("单行,改", db.GetCategoryByID(int.Parse(cat)).Name);
            string sm = db.InsertSmile(new Smile { Image = "1.gif", Code = ":one:" }).ToString();
            new AdminCallBackHelp(Post("admin"), new string[] { "savesmile", sm, "2.gif", ":two:" });
            Assert.Equal(":two:", db.GetSmileByID(int.Parse(sm)).Code);
            Widget widget = new Widget { Title = "部件", Name = "W", Type = 1, Content = "", InstallTime = DateTime.Now };
            WidgetData.InsertWidget(widget);
            string w = widget.WidgetID.ToString();
            new AdminCallBackHelp(Post("admin"), new string[] { "saveWidget", w, "false", "1", "部件改", "W", "9" });
            Assert.Equal("部件改", db.GetWidgetDetail(int.Parse(w)).Title);
            ExtensionLinkData.GetExtensionLink(1); // cached, as the header has it
            ExtensionLink link = new ExtensionLink { LinkName = "链接", LinkURL = "/", Extensions = "", Type = 1 };
            ExtensionLinkData.InsertExtensionLink(link);
            new AdminCallBackHelp(Post("admin"), new string[] { "saveExtensionLink", link.LinkID.ToString(), "链接改", "/", "", "9" });
            Assert.Equal("链接改", db.GetExtensionLinkDetail(link.LinkID).LinkName);
            Assert.Contains(ExtensionLinkData.GetExtensionLink(1), l => l.LinkName == "链接改");
        }

        [Fact]
        public void GuestBookCommandAddsAndDeletes()
        {
            new CallBackHelp(Post(null, "name", "访客", "message", "你好<script>", "scode", ""), "addGuestBook");
            GuestBook book = new List<GuestBook>(DbProvider.Instance().GetGuestBook()).Find(g => g.UserName == "访客");
            Assert.DoesNotContain("<script>", book.Content);

            // A visitor may not delete it; the administrator may.
            Exception error = Assert.ThrowsAny<Exception>(() => new CallBackHelp(Post(null, "id", book.GuestBookID.ToString()), "deleteGuestBook"));
            Assert.Equal("没有权限删除留言", error.Message);
            new CallBackHelp(Post("admin", "id", book.GuestBookID.ToString()), "deleteGuestBook");
            Assert.Null(DbProvider.Instance().GetGuestBookByID(book.GuestBookID));
        }
    }
}
