/*
 * Connects the page's callback control to command dispatch. On load it sets the client ID suffix
 * to ajax and subscribes a handler. The handler builds a CallBackHelp from the request parameter
 * and renders its ReadyControl into the callback output. CallBackMethods marks a method with
 * CallBackMethodAttribute under the name singleArticle.
 */
using System;
using System.Web;
using WELLEVAN.Control;
using System.Xml.Serialization;
using System.Web.UI;
using WELLEVAN.Resources;
using Control = System.Web.UI.Control;
using WELLEVAN.WebControls.UI;

namespace WELLEVAN.Web.UI
{
    /// <summary>
    /// 接收客户端的回调请求，创建命令并输出结果
    /// </summary>
    #region 内置命令
    public class WELLEVANCallBack : WELLEVAN.WebControls.UI.CallBack
    {
        protected override void OnLoad(EventArgs e)
        {
            ExtendClientID = "ajax";
            // The handler is attached before base.OnLoad runs, so it is already in place for
            // anything the base does during load.
            this.Callback += new CallBackEventHanlder(WELLEVANCallBack_Callback);
            base.OnLoad(e);
        }

        #region 回调函数
        /// <summary>
        /// WELLEVANCallBack事件触发后处理函数
        /// 接收客户端发送的要求 -> 创建命令 -> 返回 -> 显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void WELLEVANCallBack_Callback(object sender, CallBackEventArgs args) {
            //CallBackHelp是callBackBase对象的集合，有着相同的结构
            CallBackHelp callBack = new CallBackHelp(this, args.Parameter);
            // A null ReadyControl writes nothing to the output.
            if (callBack.ReadyControl != null)
            {
                callBack.ReadyControl.RenderControl(args.Output);
            }
            
        }
        #endregion //回调函数
    }
    #endregion //内置命令

    #region 基于反射的命令
    public class CallBackMethods { 

        [CallBackMethod("singleArticle")]
        public void SingleArticle() {
            HttpRequest request = HttpContext.Current.Request;
            
            string site = request.Form["singleArticle"];
        }
   }
    #endregion //基于反射的命令

}
