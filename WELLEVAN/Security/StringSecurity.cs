/*
 * Hashes passwords and checks one-time captcha codes. CheckSecurityCode reads the code
 * Validatenumimage stored in session and removes it before comparing, so each generated code can
 * be checked only once.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.SessionState;
using WELLEVAN.Text;

namespace WELLEVAN.Security
{
    public static class StringSecurity
    {
        /// <summary>
        /// UTF-8字节的SHA1，大写十六进制(与 HashPasswordForStoringInConfigFile(s, "SHA1") 相同)
        /// </summary>
        public static string StringToSHA1Hash(string password)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                // A null password is hashed as the empty string.
                byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty));
                // BitConverter yields pairs such as "0A-1F". Removing the dashes leaves 40
                // uppercase hex characters for the 20-byte hash.
                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// 启用验证码时检查验证码(不区分大小写)，每个验证码只能使用一次；不正确时抛出异常
        /// </summary>
        public static void CheckSecurityCode(string scode)
        {
            if (BlogInfo.Instance().EnableSecurityCode != 1)
                return;
            HttpSessionState session = HttpContext.Current.Session;
            string code = session[Validatenumimage.SessionKey] as string;
            // Removed before the comparison, so a wrong guess also uses up the code, and a retry
            // needs a new image.
            session.Remove(Validatenumimage.SessionKey);
            if (code == null || scode == null || !string.Equals(code, scode.Trim(), StringComparison.OrdinalIgnoreCase))
                throw new Exception("验证码错误");
        }
    }
}
