using System;
using WELLEVAN.Entity;
using WELLEVAN.Views;
using WELLEVAN.Data.Business;

namespace WELLEVAN.Views.Admin
{
    public class WidgetPresenter : Presenter<IFirstContentView, IAction<Widget>>
    {
        public override void OnActionLoaded()
        {
            this.Action.DataInsert += new EventHandler(Action_DataInsert);
            this.Action.DataUpdate += new EventHandler(Action_DataUpdate);
            this.Action.DataDelete += new EventHandler(Action_DataDelete);

            this.Action.DataSelectSingle += new EventHandler(Action_DataSelectSingle);
            base.OnActionLoaded();
        }

        void Action_DataSelectSingle(object sender, EventArgs e)
        {
            this.Action.Entity = WidgetData.GetWidgetByID(Action.keyID);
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
