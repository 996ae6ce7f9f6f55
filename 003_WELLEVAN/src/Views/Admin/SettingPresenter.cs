using System;
using WELLEVAN.Entity;
using WELLEVAN.Views;
using WELLEVAN.Data;
using WELLEVAN.Resources;
using WELLEVAN.Data.Business;
using WELLEVAN.Framework;
using WELLEVAN.Web;

namespace WELLEVAN.Views.Admin
{
    public class SettingPresenter : Presenter<ICommentListView, IAction<Setting>>
    {
        public override void OnActionLoaded()
        {
            this.Action.DataSelectSingle += new EventHandler(Action_DataSelectSingle);
            this.Action.DataUpdate += new EventHandler(Action_DataUpdate);
            base.OnActionLoaded();
        }

        void Action_DataUpdate(object sender, EventArgs e)
        {
            DbProvider.Instance().UpdateSettings(Action.Entity);
        }

        void Action_DataSelectSingle(object sender, EventArgs e)
        {
            this.Action.Entity = BlogInfo.Instance().GetSetting(Action.Entity.Name);
        }
    }
}
