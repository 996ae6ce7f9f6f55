/*
 * Defines a method-only attribute that names a method as an ajax callback. Both constructors store
 * only the call name, which CallName exposes.
 */
using System;

namespace WELLEVAN.WebControls.UI
{
    /// <summary>
    /// 作为ajax函数的特性
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CallBackMethodAttribute : Attribute
    {
        //回调函数名称
        private string _callName;
        private CallBack _callBack;

        public CallBackMethodAttribute(string callName)
        {
            _callName = callName;
        }
        public CallBackMethodAttribute(string callName, string[] Params)
        {
            _callName = callName;
        }
        public string CallName { get { return _callName; } }
        public CallBack CallBack { get { return _callBack; } }
    }
    
}
