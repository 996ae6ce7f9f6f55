/*
 * Form control for posting new blog comments and guestbook entries and for editing existing ones,
 * with the Action value choosing the path. InitMsgBox loads the record being edited from the id
 * query value into the text area and attaches the submit handler. On submit, new entries pass the
 * security-code check, are stored through DbProvider with default fields, and the browser is
 * redirected with an act value that MessageHelp turns into a success message. In the edit paths,
 * the submit handler overwrites the loaded record's content and saves it.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using WELLEVAN.Entity;
using WELLEVAN.Data;
using WELLEVAN.Control;
using WELLEVAN.Data.Business;

namespace WELLEVAN.Control
{
    public class commentForm : BaseUserControl
    {
        protected PlaceHolder commentPanel;
        protected NordeVan.Control.smileList smileList1;
        protected HtmlInputText comm_username;
        protected HtmlInputPassword comm_password;
        protected HtmlPanel securityCodePanel;
        protected HtmlImage scodeImg;
        protected HtmlTextArea message;
        protected HtmlInputSubmit btnSubmit;
        private GuestBook _guestBook;
        private Comment _comment;
        private MessageType _action;

        protected void Page_Load(object sender, EventArgs e)
        {
            securityCodePanel.Visible = BlogInfo.Instance().EnableSecurityCode == 1;
        }

        /// <summary>
        /// Must run on every request, including the postback that submits. The click handler is
        /// attached here, and the record being edited is held only in a plain field that has to be
        /// reloaded each time.
        /// </summary>
        protected void InitMsgBox() 
        {
            switch (Action)
            {
                case MessageType.EditGuestBook:
                    BindEditGuestBook();                   
                    break;

                case MessageType.EditComment:
                    BindEditComment();
                   break;
                case MessageType.Comment:
                    break;
                case MessageType.GusetBook:
                    break;
            }

            // Attached whatever Action is; the handler itself branches on Action.
            btnSubmit.ServerClick += new EventHandler(btnSubmit_ServerClick);
        }

        void btnSubmit_ServerClick(object sender, EventArgs e)
        {
            if (Action == MessageType.Comment)
            {
                // When CheckSecurityCode returns false, the handler returns without saving or
                // redirecting.
                if (!CheckSecurityCode()) return; //检测验证码
                Comment new_comment = new Comment();
                new_comment.Author = comm_username.Value;
                new_comment.Content = message.Value;
                new_comment.AuthorID = 0;
                // The target article comes from the id query value. Convert.ToInt32 gives 0 when
                // the value is missing and throws on non-numeric text.
                new_comment.LogID = Convert.ToInt32(Request.QueryString["id"]);
                new_comment.PostTime = DateTime.Now;
                new_comment.IP = Request.UserHostAddress;
                new_comment.EditMark = string.Empty;
                new_comment.UbbFlags = "1111";
                new_comment.Hidden = false;

                DbProvider.Instance().InsertComment(new_comment);

                // The act=save and logid values let MessageHelp.ShowCommentAction show the success
                // message and link back to this article.
                Response.Redirect(string.Format("comment.aspx?act=save&logid={0}", new_comment.LogID.ToString()));

            }
            else if (Action == MessageType.GusetBook)
            {
                if (!CheckSecurityCode()) return; //检测验证码
                GuestBook new_gb = new GuestBook();
                new_gb.UserName = comm_username.Value;
                new_gb.UserID = 0;
                new_gb.Content = message.Value;
                new_gb.EditMark = string.Empty;
                new_gb.UbbFlags = "1111";
                new_gb.PostTime = DateTime.Now;
                new_gb.ReplyUserName = string.Empty;
                new_gb.Reply = string.Empty;
                new_gb.ReplyTime = DateTime.Now;
                new_gb.Hidden = false;
                new_gb.IP = Request.UserHostAddress;
                DbProvider.Instance().InsertGuestBook(new_gb);

                // MessageHelp.ShowGuestBookAction reads act=save and shows the "new entry"
                // message.
                Response.Redirect("gbook.aspx?act=save");
            }
            else if (Action == MessageType.EditGuestBook)
            {
                // GuestBook is the entry BindEditGuestBook loaded earlier in this same request.
                // Its ReplyTime is moved to the moment of the edit.
                GuestBook.Content = message.Value;
                GuestBook.ReplyTime = DateTime.Now;
                DbProvider.Instance().UpdateGuestBook(GuestBook);
                Response.Redirect("gbook.aspx?act=update");
            }
            else if (Action == MessageType.EditComment)
            {
                // Comment is the record BindEditComment loaded earlier in this request, and only
                // its Content changes. The redirect reuses its LogID so the message links back to
                // the right article.
                Comment.Content = message.Value;
                CommentData.UpdateComment(Comment);
                Response.Redirect("comment.aspx?act=update&logid=" + Comment.LogID.ToString());
            }
        }

        /// <summary>
        /// Holds the guestbook entry loaded for editing. It is a plain field, so it is empty on any
        /// request where BindEditGuestBook has not run.
        /// </summary>
        public GuestBook GuestBook
        {
            get { return _guestBook; }
            set { _guestBook = value; }
        }

        public Comment Comment 
        {
            get { return _comment; }
            set { _comment = value; }
        }

        private void BindEditGuestBook()
        {
             // Acts only when act is exactly "edit"; otherwise Action, GuestBook and the text area
             // stay as they were.
             if (Request.QueryString["act"] != null && Request.QueryString["act"] == "edit")
                {
                    Action = MessageType.EditGuestBook;

                    int guestBookID = Convert.ToInt32(Request.QueryString["id"]);
                    GuestBook = DbProvider.Instance().GetGuestBookByID(guestBookID);
                    message.Value = GuestBook.Content;
                } 
        }

        /// <summary>
        /// Unlike the guestbook path, this does not set Action. Action must already be EditComment
        /// for InitMsgBox to reach this method and for the submit handler to save the edit.
        /// </summary>
        private void BindEditComment()
        {
            if (Request.QueryString["act"] != null && Request.QueryString["act"] == "edit")
            {
                int commentID = Convert.ToInt32(Request.QueryString["id"]);
                Comment = DbProvider.Instance().GetCommentByID(commentID);
                message.Value = Comment.Content;

            }
        }

        /// <summary>
        /// Stored in a plain field, so the host has to set it on every request before InitMsgBox
        /// and the submit event run.
        /// </summary>
        public MessageType Action
        {
            get { return _action; }
            set { _action = value; }
        }
    }
} 
