/*
 * Runs one site maintenance task chosen by a fixed key such as resync_c or clean_u. Excute first
 * loads the MiscPresenter with this object as its view. It then raises the one event that matches
 * the key given at construction, passing a null sender and null arguments. The events are raised
 * without a null check, so a key whose event has no subscriber throws NullReferenceException.
 */
using System;
using System.Web;
using WELLEVAN.WebControls.UI;
using WELLEVAN.Resources;
using System.Security;
using WELLEVAN.Properties;
using WELLEVAN.Views.Admin;

namespace WELLEVAN.Web.UI
{
    /// <summary>
    /// 杂项维护命令
    /// 重新统计计数，清理用户、访问计数和留言
    /// </summary>
    public class MiscCommand:ICommand,IMiscAction
    {
        private MiscPresenter _presenter;
        /// <summary>
        /// misc方法的命令参数
        /// </summary>
        private string parameter;
        /// <summary>
        /// Builds the presenter lazily and rebinds it to this command each time the property is
        /// read.
        /// </summary>
        public MiscPresenter Presenter{
        get
        {
            if (_presenter == null)
                _presenter = new MiscPresenter();
            _presenter.Action = this;
            return _presenter;
        }
    }
        /// <summary>
        /// 加载具体的操作命令，具体操作到具体的OnActionLoaded操作中
        /// </summary>
        private void PresenterInit()
        {
            Presenter.OnActionLoaded();
        }

        public MiscCommand(string parameter) {
            this.parameter = parameter;
        }

        public void Excute() {
            PresenterInit();
            // Matching is exact and case-sensitive. An unrecognized key falls to default and
            // raises nothing, although the presenter has already been loaded.
            switch (parameter)
            {
                case "resync_g":
                    UpdateGlobalCounterHandler(null,null);
                    break;
                case "resync_c":
                    UpdateCategoryCounterHandler(null, null);
                    break;
                case "resync_a":
                    UpdateArticleCounterHandler(null, null);
                    break;
                case "resync_u":
                    UpdateUserCounterHandler(null, null);
                    break;
                case "clean_u":
                    CleanInactiveUserAccountHandler(null, null);
                    break;
                case "clean_vc":
                    CleanVisitorCounterHandler(null, null);
                    break;
                case "clean_gb":
                    CleanGuestBookEntriesHandler(null, null);
                    break;
                default:
                    break;
            }
        }
        #region 接口Action模块
        /// <summary>
        /// 实现更新栏目计数
        /// </summary>
        public event EventHandler UpdateCategoryCounterHandler;
        /// <summary>
        /// 更新文章计数
        /// </summary>
        public event EventHandler UpdateArticleCounterHandler;
        /// <summary>
        /// 更新用户计数
        /// </summary>
        public event EventHandler UpdateUserCounterHandler;
        /// <summary>
        /// 清空非活动的用户帐号
        /// </summary>
        public event EventHandler CleanInactiveUserAccountHandler;
        /// <summary>
        /// 清空访问者的计数
        /// </summary>
        public event EventHandler CleanVisitorCounterHandler;
        /// <summary>
        /// 清空访问者的留言
        /// </summary>
        public event EventHandler CleanGuestBookEntriesHandler;
            
        /// <summary>
        /// Raised for resync_g; it is declared apart from the other counter events but dispatched
        /// the same way.
        /// </summary>
        public event EventHandler UpdateGlobalCounterHandler;
        #endregion
    }
}
