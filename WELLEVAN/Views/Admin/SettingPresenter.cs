/*
 * Admin presenter for a single blog setting: it hooks the select and update events of its action
 * before the base handling runs, loading the setting named by the action's current entity from
 * BlogInfo and saving the entity back through the database provider.
 */
using System;

using WELLEVAN.Entity;
using WELLEVAN.Common;
using WELLEVAN.Data;

namespace WELLEVAN.Views.Admin
{
    public class SettingPresenter : Presenter<ICommentListView, IAction<Setting>> 
    {

        #region 生成事件
        public override void OnActionLoaded()
        {
            this.Action.DataSelectSingle += new EventHandler(Action_DataSelectSingle);
            this.Action.DataUpdate += new EventHandler(Action_DataUpdate);
            base.OnActionLoaded();
        }
        private void Action_DataUpdate(object sender, EventArgs e)
        {
            DbProvider.Instance().UpdateSettings(this.Action.Entity);
        }
        private void Action_DataSelectSingle(object sender, EventArgs e)
        {
            this.Action.Entity = BlogInfo.Instance().GetSetting(this.Action.Entity.Name);
        }
        #endregion
    }
}
