/*
 * Connects an admin widget view's data events to WidgetData. Each handler passes the action's
 * keyID or Entity to the matching insert, update, delete or lookup. The lookup writes its result
 * back into Action.Entity.
 */
using System;
using WELLEVAN.Data.Business;
namespace WELLEVAN.Views.Admin
{
    public class WidgetPresenter : Presenter<IFirstContentView, IAction<Entity.Widget>>
    {
        #region 初始化

        public override void OnActionLoaded()
        {
            Action.DataInsert += Action_DataInsert;
            Action.DataUpdate += Action_DataUpdate;
            Action.DataDelete += Action_DataDelete;
            Action.DataSelectSingle += Action_DataSelectSingle;

            // The four handlers are attached before the base method runs.
            base.OnActionLoaded();
        }

        #endregion

        void Action_DataSelectSingle(object sender, EventArgs e)
        {
            // Whatever GetWidgetByID returns replaces the entity the view holds.
            Action.Entity = WidgetData.GetWidgetByID(Action.keyID);
        }

        void Action_DataDelete(object sender, EventArgs e)
        {
            WidgetData.DeleteWidget(Action.keyID);
        }

        void Action_DataUpdate(object sender, EventArgs e)
        {
            WidgetData.UpdateWidget(Action.Entity);
        }

        void Action_DataInsert(object sender, EventArgs e)
        {
            WidgetData.InsertWidget(Action.Entity);
        }
    }
}
