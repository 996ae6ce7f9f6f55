/*
 * Lists the backup files in App_Data and runs backup, compact, restore and delete actions on the
 * Access database App_Data\blog.mdb, chosen by the "action" query value. Page_Load first shows the
 * database size. It then runs at most one action and only after that binds the repeater to the
 * folder's files, so the list already reflects the action just taken. Restore and delete join the
 * URL-encoded "file" query value to the App_Data path. Each listed .bak file gets a download link,
 * its size, and restore and delete script links, all built in the item handler.
 */
namespace WELLEVAN.Admin.control
{
    using WELLEVAN.Control;
    using WELLEVAN.Data;
    using WELLEVAN.Utility;
    using System;
    using System.IO;
    using System.Web;
    using System.Web.UI.WebControls;

    public class database : BaseUserControl
    {
        protected Literal oldDataContent;
        protected Repeater databaseRP;

        /// <summary>
        /// Only Item and AlternatingItem rows carry a FileInfo, so header and footer rows are
        /// skipped. Files without the .bak extension leave their row's literal empty.
        /// </summary>
        private void databaseRP_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                FileInfo dataItem = (FileInfo) e.Item.DataItem;
                if (dataItem.Extension == ".bak")
                {
                    // Removes the physical App_Data prefix so only the name below that folder
                    // remains. The download link and both script calls use that name.
                    string fileName = dataItem.FullName.Replace(base.Request.PhysicalApplicationPath + "App_Data" + Path.DirectorySeparatorChar, "");
                    Literal literal = (Literal) e.Item.FindControl("dataContent");
                    System.Text.StringBuilder builder = new System.Text.StringBuilder();
                    builder.AppendFormat("<a href=\"data/{0}\">", fileName);
                    builder.Append("<img src=\"/styles/default/images/icon_file.gif\" />");
                    builder.AppendFormat("<b>{0}</b></a>", fileName);
                    // Length is the file size in bytes.
                    builder.AppendFormat(" | {0} | ", dataItem.Length);
                    builder.AppendFormat("<a href=\"#\" onclick=\"AdminDataBase.restore('{0}')\">恢复</a> | ", fileName);
                    builder.AppendFormat("<a href=\"#\" onclick=\"AdminDataBase.deleteData('{0}')\">删除</a> | ", fileName);
                    builder.Append("<br />");
                    literal.Text = builder.ToString();
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            FileInfo info = new FileInfo(base.Request.PhysicalApplicationPath + @"App_Data\blog.mdb");
            // The size is read before any action runs, so after a compact the page still shows the
            // size from before compacting.
            this.oldDataContent.Text = info.Length.ToString();
            if (base.Request.QueryString["action"] != null)
            {
                string action = base.Request.QueryString["action"];
                string path = string.Empty;
                string dataFolder = base.Request.PhysicalApplicationPath + @"App_Data\";
                if (base.Request.QueryString["file"] != null)
                {
                    // When "file" is absent, path stays empty and restore or delete act on the
                    // App_Data folder path itself.
                    path = HttpUtility.UrlEncode(base.Request.QueryString["file"]);
                }
                if (action != null)
                {
                    if (!(action == "backup"))
                    {
                        if (action == "compact")
                        {
                            SqlBackObject.CompactAccess(info.FullName);
                        }
                        else if (action == "restore")
                        {
                            SqlBackObject.RecoverAccess(dataFolder + path, info.FullName);
                        }
                        else if (action == "delete")
                        {
                            File.Delete(dataFolder + path);
                        }
                    }
                    else
                    {
                        // The name has a timestamp down to the second, so two backups taken in the
                        // same second get the same name.
                        string dataBackName = "blog_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".bak";
                        SqlBackObject.Backup(info.FullName, dataFolder + dataBackName);
                    }
                }
            }
            // The handler is attached before DataBind so every row passes through it. This happens
            // on every load, postbacks included.
            this.databaseRP.ItemDataBound += new RepeaterItemEventHandler(this.databaseRP_ItemDataBound);
            this.databaseRP.DataSource = FileHelp.GetFiles(base.Request.PhysicalApplicationPath + @"App_Data\");
            this.databaseRP.DataBind();
        }
    }
}
