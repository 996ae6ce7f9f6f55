/*
 * Renders a control through a callback: the command holds either a control instance or a virtual
 * path, and Excute passes whichever it was given to the callback's LoadControl.
 */
namespace WELLEVAN.Web.UI
{
    /// <summary>
    /// 加载控件命令：按路径加载用户控件或直接使用控件实例，放入回调控件中呈现
    /// </summary>
    public class ControlCommand : ICommand
    {
        private string controlPath;
        private System.Web.UI.Control control;
        private CallBackBase callBack;

        public ControlCommand(string controlPath, CallBackBase callBack)
        {
            this.controlPath = controlPath;
            this.callBack = callBack;
        }

        public ControlCommand(System.Web.UI.Control control, CallBackBase callBack)
        {
            this.control = control;
            this.callBack = callBack;
        }

        public void Excute()
        {
            // Each constructor sets only one of the two fields, so this test picks the one that
            // was supplied.
            if (control != null)
                callBack.LoadControl(control);
            else
                callBack.LoadControl(controlPath);
        }
    }
}
