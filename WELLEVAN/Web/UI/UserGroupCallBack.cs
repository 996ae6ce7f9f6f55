/*
 * Handles user-group callbacks: "userGroupList" renders userGroup.ascx, "updateUserGroup" saves
 * edited groups and can add one new group, and "deleteUserGroup" removes groups by id. Those paths
 * then render the view into e.Output. "addUserGroup" and unknown actions return without output.
 */
namespace WELLEVAN.Web.UI
{
    using System;
    using WELLEVAN.Data;
    using WELLEVAN.Entity;
    using WELLEVAN.WebControls.UI;
    using System.Web.UI;

    public class UserGroupCallBack : CallBack
    {
        protected override void OnLoad(EventArgs e)
        {
            base.ExtendClientID = "adminUserGroup";
            base.Callback += new CallBackEventHanlder(this.UserGroupCallBack_Callback);
            base.OnLoad(e);
        }

        private void UserGroupCallBack_Callback(object sender, CallBackEventArgs e)
        {
            Control control = base.Page.LoadControl("control/userGroup.ascx");
            switch (e.Parameter)
            {
                case "userGroupList":
                    base.Controls.Add(control);
                    control.RenderControl(e.Output);
                    return;

                case "updateUserGroup":
                {
                    // Parallel comma lists of ids, names and rights, used raw without unescaping;
                    // entry i of each belongs to the same group. An empty id list yields one empty
                    // entry, which Convert.ToInt32 rejects with a FormatException.
                    string[] groupIds = e.Parameters[1].Split(new char[] { ',' });
                    string[] groupNames = e.Parameters[2].Split(new char[] { ',' });
                    string[] groupRights = e.Parameters[3].Split(new char[] { ',' });
                    for (int i = 0; i < groupIds.Length; i++)
                    {
                        UserGroup userGroupByID = DbProvider.Instance().GetUserGroupByID(Convert.ToInt32(groupIds[i]));
                        userGroupByID.GroupID = Convert.ToInt32(groupIds[i]);
                        userGroupByID.Name = groupNames[i];
                        userGroupByID.Rights = groupRights[i];
                        DbProvider.Instance().UpdateUserGroup(userGroupByID);
                    }
                    // A fifth entry, when present, holds "name,rights" for a new group; only its
                    // first two comma fields are used.
                    if (e.Parameters.Length > 4)
                    {
                        string[] newGroupValues = e.Parameters[4].Split(new char[] { ',' });
                        UserGroup userGroup = new UserGroup();
                        userGroup.Name = newGroupValues[0];
                        userGroup.Rights = newGroupValues[1];
                        DbProvider.Instance().InsertUserGroup(userGroup);
                    }
                    base.Controls.Add(control);
                    control.RenderControl(e.Output);
                    return;
                }
                case "addUserGroup":
                    break;

                case "deleteUserGroup":
                {
                    // Starts at 1 so the action name at index 0 is not taken as an id.
                    for (int j = 1; j < e.Parameters.Length; j++)
                    {
                        DbProvider.Instance().DeleteUserGroup(Convert.ToInt32(e.Parameters[j]));
                    }
                    base.Controls.Add(control);
                    control.RenderControl(e.Output);
                    return;
                }
                default:
                    return;
            }
        }
    }
}
