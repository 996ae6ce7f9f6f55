/*
 * Connects the admin user group action's select, insert, update and delete events to the matching
 * UserGroupData calls. Select and delete use the action's key ID, and insert and update use its
 * Entity. Select writes the loaded group back into Entity.
 */
using System;
using WELLEVAN.Entity;
using WELLEVAN.Data.Business;

namespace WELLEVAN.Views.Admin
{
    public class UserGroupPresenter : Presenter<IFirstContentView, IAction<UserGroup>>
    {
        public override void OnActionLoaded()
        {
            // The base setup runs before these handlers are attached.
            base.OnActionLoaded();
            this.Action.DataSelectSingle += new EventHandler(Action_DataSelectSingle);
            this.Action.DataInsert += new EventHandler(Action_DataInsert);
            this.Action.DataUpdate += new EventHandler(Action_DataUpdate);
            this.Action.DataDelete += new EventHandler(Action_DataDelete);
        }

        void Action_DataDelete(object sender, EventArgs e)
        {
            UserGroupData.DeleteUserGroup(Action.keyID);
        }

        void Action_DataUpdate(object sender, EventArgs e)
        {
            UserGroupData.UpdateUserGroup(Action.Entity);
        }

        void Action_DataSelectSingle(object sender, EventArgs e)
        {
            this.Action.Entity = UserGroupData.GetUserGroupByID(this.Action.keyID);
        }

        void Action_DataInsert(object sender, EventArgs e)
        {
            UserGroupData.InsertUserGroup(Action.Entity);
        }
    }
}
