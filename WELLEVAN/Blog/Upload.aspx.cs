/*
 * Saves a file posted by the browser into the blog's upload folder after checking that uploads are
 * enabled, that the file is within the size limit and that its extension is allowed. The same
 * checks and save run either on load, when the "s" query value is present, or when Button2 is
 * clicked. Any failure goes through show, which puts a message in Label1. Panel1 holds the upload
 * form and Panel2 the result, and Button1 switches back to the form.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.Linq;
using System.Resources;
using System.IO;
using WELLEVAN.Entity;
using WELLEVAN.Utility;

namespace WELLEVAN.Blog
{
    public partial class Upload : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["s"] != null)
            {
                BlogInfo objBlog = BlogInfo.Instance();
                if (objBlog.EnableUpLoad == 0)
                {
                    show("不允许上传");
                    return;
                }
                // Indexing the first posted file throws when the request carries none.
                // ContentLength is in bytes and is compared with UpLoadSize as is.
                HttpPostedFile hfile = Request.Files[0];
                //文件太大
                if (hfile.ContentLength > objBlog.UpLoadSize)
                {
                    show("上传文件过大");
                    return;
                }
                //不支持的格式
                if (!checkuploadType())
                {
                    show("文件格式不符合");
                    return;
                }
                // GetFileName drops any client-side directory part, and the bare name is appended
                // to the mapped upload folder.
                string sFileName = Path.GetFileName(hfile.FileName);
                string path = Server.MapPath(objBlog.UploadPath)+ sFileName;
                hfile.SaveAs(path);
                // In this branch Label1 keeps its existing text, unlike Button2_Click, which sets
                // a success message.
                Panel1.Visible = false;
                Panel2.Visible = true;
            }
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            Panel1.Visible = true;
            Panel2.Visible = false;
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            BlogInfo objBlog = BlogInfo.Instance();
            if (objBlog.EnableUpLoad == 0)
            {
                show("不允许上传");
                return;
            }

            HttpPostedFile hfile = Request.Files[0];
            //文件太大
            if (hfile.ContentLength > objBlog.UpLoadSize)
            {
                show("上传文件过大");
                return;
            }
            //不支持的格式
            if (!checkuploadType())
            {
                show("文件格式不符合");
                return;
            }
            
            string sFileName = Path.GetFileName(hfile.FileName);
            string path = Server.MapPath(objBlog.UploadPath) + sFileName;
            hfile.SaveAs(path);
            Label1.Text = "文件已成功上传。";
            Panel1.Visible = false;
            Panel2.Visible = true;
        }
        //检测上传文件类型
        private bool checkuploadType()
        {
            // Lower-cases the extension without its dot and matches it against each
            // comma-separated UploadType entry. Photo.JPG passes with "jpg,png", and a file with
            // no extension fails. An entry with a leading space, such as " png", never matches.
            string extension = Path.GetExtension(Request.Files[0].FileName);
            string[] allowUpLoad = BlogInfo.Instance().UploadType.Split(',');
            bool returnFlag = false;
            foreach (string item in allowUpLoad)
            {
                if (extension.Length > 0 && extension.ToLower().Substring(1) == item.ToLower())
                {
                    returnFlag = true;
                    return returnFlag;
                }
            }
            
            return returnFlag;
        }
        private void show(string msg)
        {
            Label1.Text = msg;
            Panel1.Visible = false;
            Panel2.Visible = true;
        }
    }
}
