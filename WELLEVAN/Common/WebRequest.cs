/*
 * Reads named values from the current HTTP request's query string, turning a missing key into -1
 * for integers or an empty string for text.
 */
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
        /// 通过查询关键字返回整数值，没有该查询或不是整数时返回-1
        /// </summary>
        /// <param name="strName"></param>
        /// <returns></returns>
        static public int GetQueryInt(string strName)
        {
            // A missing key, "abc" or a value past int range all fail TryParse and give -1, the
            // same result as a literal -1 in the query.
            int value;
            if (int.TryParse(HttpContext.Current.Request.QueryString[strName], out value))
            {
                return value;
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
