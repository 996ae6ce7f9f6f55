/*
 * Connects the Smile action's insert, update and delete events to SmileData. Insert and update
 * pass Action.Entity; delete passes Action.keyID. No select handler is subscribed.
 */
using System;
using WELLEVAN.Data.Business;
using WELLEVAN.Entity;

namespace WELLEVAN.Views
{
    public class SmilePresenter : Presenter<IFirstContentView, IAction<Smile>>
    {
        public override void OnActionLoaded()
        {
            Action.DataInsert += Action_DataInsert;
            Action.DataUpdate += Action_DataUpdate;
            Action.DataDelete += Action_DataDelete;
            base.OnActionLoaded();
        }

        void Action_DataInsert(object sender, EventArgs e)
        {
            SmileData.InsertSmile(Action.Entity);
        }

        void Action_DataUpdate(object sender, EventArgs e)
        {
            SmileData.UpdateSmile(Action.Entity);
        }

        void Action_DataDelete(object sender, EventArgs e)
        {
            // Deletes by keyID; Action.Entity is not used here.
            SmileData.DeleteSmile(Action.keyID);
        }
    }
}
