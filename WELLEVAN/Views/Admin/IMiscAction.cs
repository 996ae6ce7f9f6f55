/*
 * Maintenance events raised from the admin page: four recount stored counters and three clean out
 * records. MiscPresenter subscribes to all seven.
 */
using System;

namespace WELLEVAN.Views.Admin
{
    /// <summary>
    /// 杂项维护:重新统计计数,清理用户、访问记录和留言
    /// </summary>
    public interface IMiscAction
    {
        event EventHandler UpdateGlobalCounterHandler;
        event EventHandler UpdateCategoryCounterHandler;
        event EventHandler UpdateArticleCounterHandler;
        event EventHandler UpdateUserCounterHandler;
        event EventHandler CleanInactiveUserAccountHandler;
        event EventHandler CleanVisitorCounterHandler;
        event EventHandler CleanGuestBookEntriesHandler;
    }
}
