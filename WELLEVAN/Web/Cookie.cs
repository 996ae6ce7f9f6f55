/*
 * Writes site-wide cookies for the chosen skin and the article list mode. Every cookie is set with
 * path "/", lasts one year, and is placed in both the response and the current request.
 */
using System;
using System.Web;

namespace WELLEVAN.Web
{
    public static class Cookie
    {
        public static void SetSkinCookie(string skinPath)
        {
            Set(StateKey.SkinCookieKey, skinPath);
        }

        /// <summary>
        /// 查询 mode=normal|list 改变查看模式；没有模式Cookie时设为 normal
        /// </summary>
        public static void SetModeCookie()
        {
            HttpRequest request = HttpContext.Current.Request;
            string mode = request.QueryString["mode"];
            // Only "normal" and "list" are accepted. Any other value keeps the existing cookie,
            // and "normal" is written only when no mode cookie exists yet.
            if (mode == "normal" || mode == "list")
                Set(StateKey.ArticleModeCookieKey, mode);
            else if (request.Cookies[StateKey.ArticleModeCookieKey] == null)
                Set(StateKey.ArticleModeCookieKey, "normal");
        }

        /// <summary>
        /// 写入响应，同时放进本次请求，使同一请求中就能读到
        /// </summary>
        private static void Set(string name, string value)
        {
            HttpCookie cookie = new HttpCookie(name, value);
            cookie.Path = "/";
            // Expiry is one year from the server's current local time.
            cookie.Expires = DateTime.Now.AddYears(1);
            HttpContext.Current.Response.Cookies.Set(cookie);
            // Also placed in the request so later code in the same request reads the new value.
            HttpContext.Current.Request.Cookies.Set(cookie);
        }
    }
}
