using System;
using System.Security.Cryptography;
using System.Text;

namespace MELREVIO.Server.Common
{
    /// <summary>
    /// Hashing for registration checks. The vendor's registration-code cipher is not available
    /// here, so <see cref="Decrypt"/> accepts no code: a registered installation cannot be
    /// verified and only the trial applies.
    /// </summary>
    public static class EDpwd
    {
        /// <summary>MD5 of the UTF-8 text as 32 upper-case hex digits.</summary>
        public static string GetMd5Str(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                StringBuilder sb = new StringBuilder(32);
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("X2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>Always refuses: registration codes cannot be decoded on this installation.</summary>
        public static string Decrypt(string code)
        {
            throw new CryptographicException("注册码无法验证");
        }
    }
}
