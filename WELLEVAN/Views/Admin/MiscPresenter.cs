using System;
using WELLEVAN.Data;

namespace WELLEVAN.Views.Admin
{
    /// <summary>
    /// 维护命令直接交给数据库,然后清空缓存,让计数和列表重新读取
    /// </summary>
    public class MiscPresenter : Presenter<IFirstContentView, IMiscAction>
    {
        public override void OnActionLoaded()
        {
            // DbProvider.Instance() is evaluated each time the event fires, not when the handler
            // is subscribed.
            Action.UpdateGlobalCounterHandler += delegate { Run(DbProvider.Instance().UpdateGlobalCounter); };
            Action.UpdateCategoryCounterHandler += delegate { Run(DbProvider.Instance().UpdateCategoryCounter); };
            Action.UpdateArticleCounterHandler += delegate { Run(DbProvider.Instance().UpdateArticleCounter); };
            Action.UpdateUserCounterHandler += delegate { Run(DbProvider.Instance().UpdateUserCounter); };
            Action.CleanInactiveUserAccountHandler += delegate { Run(DbProvider.Instance().CleanInactiveUserAccount); };
            Action.CleanVisitorCounterHandler += delegate { Run(DbProvider.Instance().CleanVisitorCounter); };
            Action.CleanGuestBookEntriesHandler += delegate { Run(DbProvider.Instance().CleanGuestBookEntries); };
            base.OnActionLoaded();
        }

        /// <summary>
        /// Runs the database command first and then clears the whole content cache, not just the
        /// affected entries.
        /// </summary>
        static void Run(System.Action work)
        {
            work();
            // If work throws, the cache is not cleared.
            ContentCache.Instantiate().Clear();
        }
    }
}
