<%@ Page Language="C#" AutoEventWireup="true" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="System.Xml" %>
<%@ Import Namespace="WELLEVAN" %>
<%@ Import Namespace="WELLEVAN.Data" %>
<%@ Import Namespace="WELLEVAN.Data.Business" %>
<%@ Import Namespace="WELLEVAN.Entity" %>
<%@ Import Namespace="WELLEVAN.Web" %>
<script runat="server">
    // RSS 2.0：feed.aspx 全站日志，feed.aspx?cat=N 分类日志，feed.aspx?q=comment&id=N 日志的评论
    protected void Page_Load(object sender, EventArgs e)
    {
        BlogInfo info = BlogInfo.Instance();
        Response.ContentType = "text/xml";
        XmlTextWriter writer = new XmlTextWriter(Response.Output);
        writer.WriteStartDocument();
        writer.WriteStartElement("rss");
        writer.WriteAttributeString("version", "2.0");
        writer.WriteStartElement("channel");
        writer.WriteElementString("title", info.Title);
        writer.WriteElementString("link", info.BaseUrl);
        writer.WriteElementString("description", info.SubTitle);
        if (RequestWrapper.GetQueryString("q") == "comment")
        {
            int id = RequestWrapper.GetQueryInt("id");
            Article art = ArticleData.GetArticleByID(id);
            if (art != null && ViewHelp.checkViewPermission(art))
            {
                foreach (Comment item in CommentData.GetCommentListByArticleID(id, CacheDuration.Medium))
                {
                    if (!item.Hidden)
                        WriteItem(writer, item.Author + " 评论 " + art.Title, info.BaseUrl + "article.aspx?id=" + id + "#comment" + item.CommentID, item.Content, item.PostTime);
                }
            }
        }
        else
        {
            int cat = RequestWrapper.GetQueryInt("cat");
            IList<Article> list = cat > 0
                ? ArticleData.GetPageArticleByCatID(1, info.ArticlePerPageNormal, cat)
                : Cacher.GetRssArticle(info.ArticlePerPageNormal, CacheDuration.Medium);
            foreach (Article art in list)
            {
                if (art.EnableInRss && ViewHelp.checkViewPermission(art))
                    WriteItem(writer, art.Title, info.BaseUrl + "article.aspx?id=" + art.ArticleID, art.Content1, art.PostTime);
            }
        }
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Flush();
        Response.End();
    }

    private void WriteItem(XmlTextWriter writer, string title, string link, string description, DateTime time)
    {
        writer.WriteStartElement("item");
        writer.WriteElementString("title", title);
        writer.WriteElementString("link", link);
        writer.WriteElementString("guid", link);
        writer.WriteElementString("description", description);
        writer.WriteElementString("pubDate", time.ToUniversalTime().ToString("r"));
        writer.WriteEndElement();
    }
</script>
