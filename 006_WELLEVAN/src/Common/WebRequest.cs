using System;
using System.Web;

using WELLEVAN.Entity;
using WELLEVAN.Text;
using WELLEVAN.Web;


namespace WELLEVAN.Common
{
    public class WebRequest
    {
        /// <summary>
        /// 通过查询关键字返回整数值
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        static public int GetQueryInt(string strName)
        {
            if (HttpContext.Current.Request.QueryString[strName] != null)
            {
                return Convert.ToInt32(HttpContext.Current.Request.QueryString[strName]);
            }
            return -1;
        }
        //通过查询关键字返回字符串值
        static public string GetQueryString(string strName)
        {
            if (HttpContext.Current.Request.QueryString[strName] == null)
            {
                return "";
            }
            return HttpContext.Current.Request.QueryString[strName];
        }
    }
}
