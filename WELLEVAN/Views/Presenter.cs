/*
 * Base presenters: the page assigns View, and optionally Action, and then calls the hooks. Every
 * hook is an empty virtual method, so overrides that call base lose nothing.
 */
namespace WELLEVAN.Views
{
    /// <summary>
    /// 视图在首次加载时调用OnViewInitialized,每次加载时调用OnViewLoaded
    /// </summary>
    public abstract class Presenter<TView>
    {
        public TView View { get; set; }

        public virtual void OnViewInitialized()
        {
        }

        public virtual void OnViewLoaded()
        {
        }
    }

    /// <summary>
    /// 命令作为Action,调用OnActionLoaded挂接它的数据事件
    /// </summary>
    public abstract class Presenter<TView, TAction> : Presenter<TView>
    {
        /// <summary>
        /// Must be assigned before OnActionLoaded, since subclasses subscribe to its events there.
        /// </summary>
        public TAction Action { get; set; }

        public virtual void OnActionLoaded()
        {
        }
    }
}
