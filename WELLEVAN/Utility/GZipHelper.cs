/*
 * Compresses the current response with gzip when the request's Accept-Encoding mentions gzip.
 */
using System.IO.Compression;
using System.Web;

namespace WELLEVAN.Utility
{
    public static class GZipHelper
    {
        /// <summary>
        /// 浏览器接受gzip时压缩当前页面的输出
        /// </summary>
        public static void GZipEncodePage()
        {
            HttpContext context = HttpContext.Current;
            string acceptEncoding = context.Request.Headers["Accept-Encoding"];
            // The test is a case-insensitive substring match, so "GZIP" or "x-gzip" also enable
            // compression.
            if (acceptEncoding == null || acceptEncoding.ToLowerInvariant().IndexOf("gzip") < 0)
                return;
            // Wraps the existing filter rather than replacing it, so output passes through earlier
            // filters and is then compressed.
            context.Response.Filter = new GZipStream(context.Response.Filter, CompressionMode.Compress);
            context.Response.AppendHeader("Content-Encoding", "gzip");
            // Tells caches that the body depends on Accept-Encoding.
            context.Response.AppendHeader("Vary", "Accept-Encoding");
        }
    }
}
