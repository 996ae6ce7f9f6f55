/*
 * Admin callback control: on load it sets its client ID extension to "admin" and subscribes to
 * Callback. Each callback is refused for users outside group 1. Otherwise an AdminCallBackHelp
 * command is built from the posted parameters, and its control is rendered into the output.
 */
using System;
using WELLEVAN.WebControls.UI;

namespace WELLEVAN.Web.UI
{
    /// <summary>
    /// 后台回调控件：由提交的参数创建AdminCallBackHelp命令并输出结果
    /// </summary>
    public class AdminCallBack : WELLEVAN.WebControls.UI.CallBack
    {
        protected override void OnLoad(EventArgs e)
        {
            ExtendClientID = "admin";
            this.Callback += new CallBackEventHanlder(AdminCallBack_Callback);
            base.OnLoad(e);
        }

        /// <summary>
        /// The group check comes first, so no command is built for a user outside group 1.
        /// </summary>
        private void AdminCallBack_Callback(object sender, CallBackEventArgs args)
        {
            // 后台命令只有管理员组可以执行
            if (BlogInfo.Instance().CurrentUser.GroupID != 1)
                throw new UnauthorizedAccessException("没有权限");
            AdminCallBackHelp callBack = new AdminCallBackHelp(this, args.Parameters);
            // When the command produces no control, nothing is written to the output.
            if (callBack.ReadyControl != null)
            {
                callBack.ReadyControl.RenderControl(args.Output);
            }
        }
    }
}
