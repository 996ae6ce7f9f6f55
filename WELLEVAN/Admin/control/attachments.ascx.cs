/*
 * Lists and deletes the files and folders under the blog's upload directory, and renders the
 * listing as HTML into one label. Page_Load first handles an optional "file" or "folder" query
 * value: it deletes that item and switches the working directory to the item's container. It then
 * lists either that directory or the subfolder named by "path". Each query value is URL-decoded
 * and appended to the upload path, and it is acted on only when IsUnderRoot accepts the resulting
 * full path. Paths written into onclick handlers go through ScriptText, and each folder's size
 * comes from the recursive getDirLength.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using WELLEVAN.Entity;
using WELLEVAN.Control;
using WELLEVAN.Data.Business;
using System.IO;
using WELLEVAN.Resources;
using System.Text;
using System.Web;
using WELLEVAN.Utility;

namespace WELLEVAN.Admin.control
{
    public partial class attachments : BaseUserControl 
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Query values are joined to this string by plain concatenation, with no separator
            // added.
            string path = Request.PhysicalApplicationPath + BlogInfo.UploadPath;
            string dir = string.Empty;
            string rootPath = Path.GetFullPath(path);
            StringBuilder builder=new StringBuilder();

            // The full path is resolved before the check, so segments such as ".." are collapsed.
            // A value that leaves the upload folder is ignored and nothing is deleted.
            if (Request.QueryString["file"] != null && IsUnderRoot(rootPath, Path.GetFullPath(path + HttpUtility.UrlDecode(Request.QueryString["file"]))))
            {
                FileHelp.DeleteFile(path + HttpUtility.UrlDecode(Request.QueryString["file"]));
                FileInfo f = new FileInfo(path + HttpUtility.UrlDecode(Request.QueryString["file"]));
                // The up link is added only when the item's container plus a trailing separator
                // differs as a string from rootPath. When rootPath ends with a separator, deleting
                // directly inside the upload folder therefore gives no link.
                if (rootPath != f.Directory.FullName + Path.DirectorySeparatorChar)
                {
                    // Reassigning path makes the listing below show the folder the item was
                    // deleted from.
                    path = f.Directory.FullName;
                    builder.AppendFormat("<a href=\"#\" onclick=\"AdminFile.GetFile('{0}')\">", ScriptText(GetParentPath(path)));
                    builder.Append("<img src=\"/styles/default/images/icon_folder_up.gif\" /> 父目录..</a><br /><br />");
                }
            }
            if (Request.QueryString["folder"] != null && IsUnderRoot(rootPath, Path.GetFullPath(path + HttpUtility.UrlDecode(Request.QueryString["folder"]))))
            {
                FileHelp.DeleteDir(path + HttpUtility.UrlDecode(Request.QueryString["folder"]));
                string parentpath = Directory.GetParent((path + HttpUtility.UrlDecode(Request.QueryString["folder"]))).FullName;
                // Same test as for files, applied to the deleted folder's parent.
                if (rootPath != parentpath + Path.DirectorySeparatorChar)
                {
                    path = parentpath;
                    builder.AppendFormat("<a href=\"#\" onclick=\"AdminFile.GetFile('{0}')\">", ScriptText(GetParentPath(path)));
                    builder.Append("<img src=\"/styles/default/images/icon_folder_up.gif\" /> 父目录..</a><br /><br />");
                }
            }

            // Without a usable "path" value the listing falls back to path, which may already
            // point at a deleted item's container.
            if (string.IsNullOrEmpty(Request.QueryString["path"]) || !IsUnderRoot(rootPath, Path.GetFullPath(path + HttpUtility.UrlDecode(Request.QueryString["path"]))))
            {
                dir = path;
            }
            else
            {
                dir = path + HttpUtility.UrlDecode(Request.QueryString["path"]);
                builder.AppendFormat("<a href=\"#\" onclick=\"AdminFile.GetFile('{0}')\">", ScriptText(GetParentPath(dir)));
                builder.Append("<img src=\"/styles/default/images/icon_folder_up.gif\" /> 父目录..</a><br /><br />");

            }
            
            DirectoryInfo[] subDirArray= FileHelp.GetDirectory(dir);
            FileInfo[] fileArray= FileHelp.GetFiles(dir);
            string virtualPath=string.Empty;
            foreach (DirectoryInfo item in subDirArray)
            {
                virtualPath = item.FullName.Replace(Request.PhysicalApplicationPath + BlogInfo.UploadPath.Replace("\\","").Replace("/",""), "").Replace("\\", "/");
                builder.AppendFormat("<a href=\"#\" onclick=\"AdminFile.GetFile('{0}')\">", ScriptText(virtualPath));
                builder.Append("<img src=\"/styles/default/images/icon_folder.gif\" />");
                builder.AppendFormat("<b>{0}</b></a> |", HttpUtility.HtmlEncode(item.Name));
                builder.AppendFormat("<a href=\"#\" onclick=\"AdminFile.DeleteFolder('{0}')\">删除</a>", ScriptText(virtualPath));
                // Integer division floors the size: a folder of 1500 bytes shows 1 Kb, and any
                // folder under 1024 bytes shows 0.
                builder.AppendFormat("{0} Kb |", getDirLength(item) / 1024);
                builder.Append("<br />");
            }
            foreach (FileInfo item in fileArray)
            {
                // The link target is the application's virtual root followed by the file's path
                // relative to the physical application root.
                builder.AppendFormat("<a href=\"{0}\" target=\"_blank\">", HttpUtility.HtmlAttributeEncode(Request.ApplicationPath + item.FullName.Replace(Request.PhysicalApplicationPath, "")));
                builder.Append("<img src=\"/styles/default/images/icon_file.gif\" />");
                builder.AppendFormat("<b>{0}</b></a> |", HttpUtility.HtmlEncode(item.FullName.Replace(item.DirectoryName + Path.DirectorySeparatorChar, "")));
                // File sizes are printed in bytes, unlike the Kb shown for folders.
                builder.AppendFormat("{0} |",item.Length);
                // The same relative path is used both as the link fragment and as the argument of
                // the delete handler.
                builder.AppendFormat("<a href=\"#{0}\" onclick=\"AdminFile.DeleteFile('{0}')\">删除</a>", ScriptText(item.FullName.Replace(Request.PhysicalApplicationPath + BlogInfo.UploadPath.Replace("\\", "").Replace("/", ""), "").Replace("\\", "/")));
                builder.Append("<br />");
            }
            builder.Append("<br />");
            builder.AppendFormat("<span class=\"comment-text\">合计: {0}&nbsp;条目 (您只能删除空文件夹)</span>",subDirArray.Length + fileArray.Length);
            Label1.Text = builder.ToString();
        }
        /// <summary>
        /// Adds up the lengths of all files in dir and, recursively, in every subfolder. An empty
        /// folder returns 0 at once.
        /// </summary>
        private long getDirLength(DirectoryInfo dir)
        {
            long length=0;
            DirectoryInfo[] subDirArray = dir.GetDirectories();
            FileInfo[] fileArray = dir.GetFiles();

            if (subDirArray.Length + fileArray.Length <= 0)
            {
                return 0;
            }
            if (fileArray.Length > 0)
            {
                foreach (FileInfo item in dir.GetFiles())
                {
                    length += item.Length;
                }
            }
            if (subDirArray.Length > 0)
            {
                foreach (DirectoryInfo item in subDirArray)
                {
                    length += getDirLength(item);
                }
            }
            return length;
        }
        /// <summary>
        /// Gives the parent of path in the same relative, slash-separated form as the folder links,
        /// for use in the up link.
        /// </summary>
        private string GetParentPath(string path)
        {
            return Directory.GetParent(path).FullName.Replace(Request.PhysicalApplicationPath + BlogInfo.UploadPath.Replace("\\", "").Replace("/", ""), "").Replace("\\", "/");
        }
        //路径写入 onclick 中的脚本字符串
        private static string ScriptText(string path)
        {
            // JavaScript escaping comes first and HTML attribute encoding second, because the
            // browser HTML-decodes the attribute before running it as script. With only one of the
            // two steps, a quote in a name could end the script string early.
            return HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(path));
        }
        private static bool IsUnderRoot(string rootPath, string fullPath)
        {
            string root = rootPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase) && fullPath.TrimEnd(Path.DirectorySeparatorChar).Length >= root.Length;
        }
        private void RenderParentPath()
        {

        }
    }
}
