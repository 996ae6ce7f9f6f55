/*
 * Contract a plugin control implements so its install and uninstall steps can be invoked.
 */
namespace WELLEVAN
{
    /// <summary>
    /// 插件控件（/Plugins/名称/名称.ascx）的安装、卸载
    /// </summary>
    public interface IPlugin
    {
        void Install();
        void UnInstall();
    }
}
