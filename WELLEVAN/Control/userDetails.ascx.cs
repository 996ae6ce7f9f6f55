/*
 * Shows a user's profile, or an edit form for it, from the users in userList once the
 * UserDetailPresenter has run. If errorMsg is set after the presenter calls, the error is shown
 * and nothing is bound. Otherwise the act query value picks a view: no value binds the read-only
 * repeater, and "edit" binds the edit repeater. Row handlers attached in OnInit build each row's
 * HTML. Extra links and fields appear when the viewer is in group 1 or is looking at their own
 * account.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using WELLEVAN.Data.Business;
using WELLEVAN.Entity;
using WELLEVAN.Security;
using WELLEVAN.Web;
using WELLEVAN.Web.UI;
using WELLEVAN.Data;

using WELLEVAN.Views;

namespace WELLEVAN.Control
{
    public class userDetails : BaseUserControl,IUserDetailView
    {
        private UserDetailPresenter _presenter;
        private IList<User> _userList;
        private string _errorMsg;
        protected PlaceHolder userProfile;
        protected Repeater userDetailRP;
        protected PlaceHolder userEdit;
        protected Repeater editDetailRP;

        /// <summary>
        /// Created on first use, and View is reassigned on every access so the presenter always
        /// works against this control.
        /// </summary>
        public UserDetailPresenter Presenter
        {
            get
            {
                if (_presenter == null) 
                    _presenter = new UserDetailPresenter(); 
                _presenter.View = this;
                return _presenter;
            }
         }

        private void PresenterInit()
        {
            // OnViewInitialized runs on the first request only and OnViewLoaded runs on every
            // request. Both finish before Page_Load reads errorMsg and userList.
            if (!IsPostBack)
                Presenter.OnViewInitialized();
            Presenter.OnViewLoaded(); 
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            PresenterInit();
            // A non-empty errorMsg is passed to ShowError, and the method returns before any
            // repeater is bound.
            if (!String.IsNullOrEmpty(errorMsg))
            {
                ShowError(errorMsg);
                return;
            }
                
            
            BindUserProfile();
        }

        private void BindUserProfile()
        {
            string act = RequestWrapper.GetQueryString("act");
            // With no act the profile panel is shown, and with "edit" the edit panel is shown. Any
            // other act value makes neither panel visible here.
            if (String.IsNullOrEmpty(act))
            {
                userProfile.Visible = true;
                userDetailRP.DataSource = userList ;
                userDetailRP.DataBind();
            }
            else if (act == "edit")
            {
                userEdit.Visible = true;
                editDetailRP.DataSource = userList ;
                editDetailRP.DataBind();
            }
        }

        /// <summary>
        /// Both row handlers are attached before load so that the DataBind calls in BindUserProfile
        /// raise them.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            userDetailRP.ItemDataBound += new RepeaterItemEventHandler(userDetailRP_ItemDataBound);
            editDetailRP.ItemDataBound += new RepeaterItemEventHandler(userEditDetailRP_ItemDataBound);
            base.OnInit(e);
        }

        /// <summary>
        /// Fills the row's viewContent literal with the read-only table for that user.
        /// </summary>
        private void userDetailRP_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            User item = e.Item.DataItem as User;
            Literal viewContent = (Literal)e.Item.FindControl("viewContent");
            viewContent.Text = RenderViewTable(item);
        }

        private void userEditDetailRP_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
             if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
             {
                 User item = e.Item.DataItem as User;

                 Literal editUserContent = (Literal)e.Item.FindControl("editUserContent");
                 editUserContent.Text = RenderEditTable(item);

                 // The edit template holds radio buttons gender1 to gender3, and the one whose
                 // Value equals Gender's text is checked. For example, a Gender of 2 checks
                 // whichever button has the value "2".
                 for (int i = 1; i <= 3; i++)
                 {
                     HtmlInputRadioButton gender = (HtmlInputRadioButton)e.Item.FindControl("gender"+i);
                     if (gender.Value == item.Gender.ToString())
                         gender.Checked = true;
                 }

                 HtmlPanel securityCodePanel = (HtmlPanel)e.Item.FindControl("securityCodePanel");
                // The row's security code panel is hidden unless EnableSecurityCode is 1.
                if (BlogInfo.EnableSecurityCode != 1)
                    securityCodePanel.Visible = false;
             }
        }

        /// <summary>
        /// Rows come in a fixed order. The email row is left out when the user hides their email,
        /// and the IP row is added only when the viewer is in group 1.
        /// </summary>
        private string RenderViewTable(User item)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<table cellpadding=\"2\" cellspacing=\"1\">");
            RenderUserViewRow("用户名", getViewName(item), sb);
            RenderUserViewRow("用户群组", item.Group.Name.ToString(), sb);
            RenderUserViewRow("统计数据", getStats(item), sb);
            RenderUserViewRow("性别", TransGender(item.Gender), sb);
           
            if (!item.HideEmail)
            {
                RenderUserViewRow("email", HttpUtility.HtmlEncode(item.Email), sb);  
            }
            RenderUserViewRow("主页", HttpUtility.HtmlEncode(item.Homepage), sb);
            RenderUserViewRow("最后访问", item.LastVisit.ToString(), sb);
            if (BlogInfo.CurrentUser.GroupID == 1)
            {
                RenderUserViewRow("IP", HttpUtility.HtmlEncode(item.IP), sb);
            }
            sb.Append("</table>");
            return sb.ToString();
        }

        /// <summary>
        /// cellName and content are inserted as they are, so callers must encode any user text
        /// first. Each call appends one two-cell row to sb.
        /// </summary>
        public void RenderUserViewRow(string cellName,string content,StringBuilder sb)
        {
            sb.Append("<tr>");
            sb.AppendFormat("<td class=\"formbox-rowheader\" width=\"120\">{0}:</td>", cellName);
            sb.AppendFormat("<td class=\"formbox-content\">{0}</td>", content);
            sb.Append("</tr>");
        } 

        /// <summary>
        /// A viewer in group 1, or the user viewing themselves, also gets a link that calls
        /// WELLEVANUser.getUserEditDetail with the user id. When CurrentUser is null, only the
        /// encoded name is returned.
        /// </summary>
        private string getViewName(User viewUser)
        {
            if (BlogInfo.CurrentUser != null)
            {
                if (BlogInfo.CurrentUser.GroupID == 1 ||BlogInfo.CurrentUser.UserID == viewUser.UserID)
                {
                    return String.Format("{0} &nbsp;&nbsp; <a onclick=\"WELLEVANUser.getUserEditDetail('{1}')\" href=\"#\">[修改资料]</a>", HttpUtility.HtmlEncode(viewUser.UserName), viewUser.UserID);
                }
            }
            return HttpUtility.HtmlEncode(viewUser.UserName);
        }

        /// <summary>
        /// Builds two links whose onclick is the script from urlFormats.UserArticle and
        /// urlFormats.UserComment, showing the user's article and comment counts.
        /// </summary>
        private string getStats(User viewUser)
        {
            string desp = String.Format("<a href=\"#\" onclick=\"{0}\" title=\"{1}\">日志: {2}</a>&nbsp;&nbsp;",
                urlFormats.UserArticle(viewUser.UserID), "查看该用户的所有日志", viewUser.ArticleCount);
            desp += String.Format("<a href=\"#\" onclick=\"{0}\" title=\"{1}\">评论: {2}</a>", urlFormats.UserComment(viewUser.UserID), "查看该用户的所有评论", viewUser.CommentCount);
            return desp;
        }
        /// <summary>
        /// Maps 0 to "keep private", 1 to male and 2 to female; any other value gives an empty
        /// string.
        /// </summary>
        public string TransGender(int genderID)
        {
            string gender = String.Empty;
            switch (genderID)
            {
                case 0:
                    gender = "保密";
                    break;
                case 1:
                    gender = "男";
                    break;
                case 2:
                    gender = "女";
                    break;
                default:
                    break;
            }
            return gender; 
        }
         /// <summary>
         /// Generates only the name and group rows. The gender radios and the security code panel
         /// are looked up in the item template instead.
         /// </summary>
         private string RenderEditTable(User editUser)
         {
             StringBuilder sb = new StringBuilder();
             RenderUserViewRow("用户名",RenderEditUserName(editUser),sb);
             RenderUserViewRow("用户群组",RenderEditGroup(editUser),sb);
             return sb.ToString();
         }

         /// <summary>
         /// For a viewer in group 1, or the user themselves, adds a delete icon that calls
         /// WELLEVANUser.deleteUser with the user id.
         /// </summary>
         private string RenderEditUserName(User editUser)
         {
             StringBuilder sb = new StringBuilder();
             sb.Append(HttpUtility.HtmlEncode(editUser.UserName));
             if (BlogInfo.CurrentUser != null)
             {
                if ( BlogInfo.CurrentUser.GroupID == 1 || BlogInfo.CurrentUser.UserID == editUser.UserID)
                {
                    sb.AppendFormat(" &nbsp;&nbsp; <a href=\"#\" onclick=\"WELLEVANUser.deleteUser('{0}')\">", editUser.UserID);
                    sb.Append("<img src=\"/styles/default/images/icon_del.gif\" title=\"删除\" /></a>"); 
                }
             }
            return sb.ToString();
       }

         /// <summary>
         /// For a viewer in group 1, builds a select named groupID listing every group from
         /// UserGroupData, with the edited user's group preselected, and renders it to HTML through
         /// ViewManager. Any other viewer sees the group name as plain text.
         /// </summary>
         private string RenderEditGroup(User editUser)
         {
             User currentUser = BlogInfo.CurrentUser;

             if (currentUser.GroupID == 1)
             {
                 HtmlSelect editSelect = new HtmlSelect();
                 editSelect.ID = "groupID";
                 editSelect.Name = "groupID";
                 ListItem item;
                 foreach (UserGroup group in UserGroupData.GetUserGroup())
                 {
                     item = new ListItem(group.Name,group.GroupID.ToString());
                     if (group.GroupID == editUser.GroupID) item.Selected = true;
                     editSelect.Items.Add(item);
                 }
                 return ViewManager.RenderView(editSelect);
             }
             else
             {
                 return editUser.GroupName;
             }
         }

        /// <summary>
        /// Read from the id query value on every access.
        /// </summary>
        public int userID
        {
            get { return RequestWrapper.GetQueryInt("id"); }
        }

        /// <summary>
        /// Read by BindUserProfile as the data source for whichever repeater is bound.
        /// </summary>
        public IList<User> userList
        {
            get { return _userList; }
            set { _userList = value; }
        }

        public string errorMsg
        {
            get { return _errorMsg; }
            set { _errorMsg = value; }
        }
    }
}
