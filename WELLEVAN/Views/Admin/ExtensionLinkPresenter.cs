/*
 * Connects the ExtensionLink action's data events to ExtensionLinkData. Insert and update pass
 * Action.Entity, while delete and select use Action.keyID. Action must be assigned before
 * OnActionLoaded subscribes the handlers.
 */
using System;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;

namespace WELLEVAN.Views.Admin
{
    public class ExtensionLinkPresenter : Presenter<IFirstContentView, IAction<ExtensionLink>>
    {
        public override void OnActionLoaded()
        {
            Action.DataInsert += Action_DataInsert;
            Action.DataUpdate += Action_DataUpdate;
            Action.DataDelete += Action_DataDelete;
            Action.DataSelectSingle += Action_DataSelectSingle;
            base.OnActionLoaded();
        }

        void Action_DataSelectSingle(object sender, EventArgs e)
        {
            // Writes the loaded link back into Action.Entity, where the raiser of DataSelectSingle
            // can read it after the event returns.
            Action.Entity = ExtensionLinkData.GetExtensionLinkByID(Action.keyID);
        }

        void Action_DataDelete(object sender, EventArgs e)
        {
            ExtensionLinkData.DeleteExtensionLink(Action.keyID);
        }

        void Action_DataUpdate(object sender, EventArgs e)
        {
            ExtensionLinkData.UpdateExtensionLink(Action.Entity);
        }

        void Action_DataInsert(object sender, EventArgs e)
        {
            ExtensionLinkData.InsertExtensionLink(Action.Entity);
        }
    }
}
