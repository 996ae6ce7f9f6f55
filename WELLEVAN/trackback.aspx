<%@ Page Language="C#" AutoEventWireup="true" %>
<%@ Import Namespace="WELLEVAN" %>
<%@ Import Namespace="WELLEVAN.Data.Business" %>
<%@ Import Namespace="WELLEVAN.Entity" %>
<%@ Import Namespace="WELLEVAN.Validate" %>
<%@ Import Namespace="WELLEVAN.Web" %>
<script runat="server">
    // 接收引用通告 trackback.aspx?id=N (POST title, excerpt, url, blog_name)，返回 TrackBack 的 XML 应答
    protected void Page_Load(object sender, EventArgs e)
    {
        int id = RequestWrapper.GetQueryInt("id");
        TrackBack tb = new TrackBack();
        tb.LogID = id;
        tb.Url = Request.Form["url"];
        tb.Title = String.IsNullOrEmpty(Request.Form["title"]) ? tb.Url : Request.Form["title"];
        tb.Excerpt = Request.Form["excerpt"] ?? String.Empty;
        tb.BlogName = Request.Form["blog_name"] ?? String.Empty;
        tb.Time = DateTime.Now;
        tb.IP = RequestWrapper.IP;

        string error = null;
        Article art = ArticleData.GetArticleByID(id);
        tb.Article = art;
        if (BlogInfo.Instance().EnableTrackbackIn != 1)
            error = "Trackback is disabled";
        else if (String.IsNullOrEmpty(tb.Url))
            error = "No url given";
        else if (art == null || art.Locked || art.Mode >= 4)
            error = "Article does not exist or is locked";
        else
        {
            TrackBackValidate validate = new TrackBackValidate(WELLEVAN.Action.insert, id);
            validate.Validate(tb,
                delegate
                {
                    validate.ValidateSave();
                    TrackBackData.InsertTrackBack(tb);
                },
                delegate(string message) { error = message; });
        }

        Response.ContentType = "text/xml";
        Response.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?><response><error>");
        Response.Write(error == null ? "0</error>" : "1</error><message>" + HttpUtility.HtmlEncode(error) + "</message>");
        Response.Write("</response>");
        Response.End();
    }
</script>
