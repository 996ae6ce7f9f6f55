/*
 * Creates a four-digit captcha code, stores it in session under SessionKey, and draws it on a
 * 60x22 PNG with random noise lines. The image is written as the whole response.
 * StringSecurity.CheckSecurityCode later compares against that session value and removes it, so
 * the image must be requested before a submitted code can pass.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;

namespace WELLEVAN.Text
{
    /// <summary>
    /// 验证码图片：随机数字存入Session[SessionKey]，图片以PNG输出
    /// </summary>
    public class Validatenumimage
    {
        /// <summary>
        /// StringSecurity.CheckSecurityCode 比较的Session键
        /// </summary>
        public const string SessionKey = "CheckCode";

        /// <summary>
        /// Shared by all requests. Random is not thread-safe, so every use below locks on this
        /// instance.
        /// </summary>
        private static readonly Random random = new Random();

        public void CreateCheckCodeImage()
        {
            string code;
            lock (random)
            {
                // Next(10000) gives 0 to 9999, and the format pads with zeros, e.g. 42 becomes
                // "0042", so the code always has four digits.
                code = random.Next(10000).ToString("0000");
            }
            HttpContext context = HttpContext.Current;
            context.Session[SessionKey] = code;

            // The image is first saved into memory so that the bitmap, graphics and font are
            // disposed before the response is written.
            MemoryStream stream = new MemoryStream();
            using (Bitmap image = new Bitmap(60, 22))
            using (Graphics g = Graphics.FromImage(image))
            using (Font font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold))
            {
                g.Clear(Color.White);
                lock (random)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        g.DrawLine(Pens.Silver, random.Next(image.Width), random.Next(image.Height),
                            random.Next(image.Width), random.Next(image.Height));
                    }
                }
                g.DrawString(code, font, Brushes.DarkBlue, 4, 2);
                g.DrawRectangle(Pens.Gray, 0, 0, image.Width - 1, image.Height - 1);
                image.Save(stream, ImageFormat.Png);
            }

            HttpResponse response = context.Response;
            response.Clear();
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            response.ContentType = "image/png";
            response.BinaryWrite(stream.ToArray());
            // Ends the request here, so page output that would follow never reaches the client.
            response.End();
        }
    }
}
