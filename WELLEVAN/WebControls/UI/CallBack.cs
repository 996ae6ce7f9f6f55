/*
 * Answers client callbacks. When the posted WELLEVAN_CallBackID equals ExtendClientID, Render
 * raises Callback with the posted parameters and a text writer. It then replaces the whole
 * response with what was written and ends the request. On other requests the control only
 * registers the script include in PreRender and renders nothing itself. Errors become a 500
 * plain-text reply holding the innermost exception's message.
 */
using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WELLEVAN.WebControls.UI
{
    /// <summary>
    /// 回调控件：客户端以POST发送 WELLEVAN_CallBackID(=ExtendClientID) 和若干 WELLEVAN_CallBackParam，
    /// 控件触发Callback事件，把Output写入响应后结束请求；否则只输出客户端脚本的引用
    /// </summary>
    public class CallBack : WebControl
    {
        public const string CallBackIDKey = "WELLEVAN_CallBackID";
        public const string CallBackParamKey = "WELLEVAN_CallBackParam";
        public const string ScriptPath = "/js/WELLEVAN.js";

        /// <summary>
        /// Looked up once by reflection; it is used only under Mono, to run PreRender on controls
        /// added while rendering.
        /// </summary>
        private static readonly MethodInfo preRenderRecursive = typeof(System.Web.UI.Control).GetMethod("PreRenderRecursiveInternal", BindingFlags.Instance | BindingFlags.NonPublic);

        private string _extendClientID;
        private bool _rendering;

        public string ExtendClientID
        {
            get { return String.IsNullOrEmpty(_extendClientID) ? ClientID : _extendClientID; }
            set { _extendClientID = value; }
        }

        public event CallBackEventHanlder Callback;

        /// <summary>
        /// 当前请求是否是发给本控件的回调
        /// </summary>
        public bool IsCallBackRequest
        {
            get { return Page.Request.Form[CallBackIDKey] == ExtendClientID; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (!IsCallBackRequest)
                Page.ClientScript.RegisterClientScriptInclude(typeof(CallBack), "WELLEVAN", ScriptPath);
        }

        /// <summary>
        /// 呈现阶段加入的控件，Mono只补到Load；这里补上PreRender (其中创建子控件)
        /// </summary>
        protected override void AddedControl(System.Web.UI.Control control, int index)
        {
            base.AddedControl(control, index);
            // _rendering is set only in Render during a callback request, so normal page loads
            // never reach the Invoke.
            if (_rendering && Type.GetType("Mono.Runtime") != null)
                preRenderRecursive.Invoke(control, null);
        }

        /// <summary>
        /// 回调在呈现阶段处理：命令加载的控件补齐Init/Load/PreRender后再呈现，且位于服务器窗体之内
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (!IsCallBackRequest)
                return;

            _rendering = true;
            HttpResponse response = Page.Response;
            StringWriter text = new StringWriter();
            CallBackEventArgs args = new CallBackEventArgs(new HtmlTextWriter(text));
            // With no posted parameters this gives one empty string, so index 0 can always be
            // read.
            args.Parameters = Page.Request.Form.GetValues(CallBackParamKey) ?? new string[] { String.Empty };
            args.Parameter = args.Parameters[0];
            try
            {
                if (Callback != null)
                    Callback(this, args);
                args.Output.Flush();
                // Clear drops any page output written before this control, so the reply holds only
                // the callback text.
                response.Clear();
                response.Write(text.ToString());
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                response.Clear();
                response.StatusCode = 500;
                response.ContentType = "text/plain";
                response.Write(ex.GetBaseException().Message);
            }
            // Ending here stops the rest of the page from rendering after the callback text.
            response.End();
        }
    }
}
