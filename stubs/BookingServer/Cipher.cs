// Stand-in for the booking web services' side of the app's EncryptHelper scheme
// (the app's EncryptHelper.cs): AES-CBC/PKCS7, key = SHA-256 and IV = MD5 of the key string, upper-case hex.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace BookingServer
{
    public static class Cipher
    {
        /// <summary>EncryptHelper 的 Internal 金鑰（伺服器發出的帳號、電話用這把）</summary>
        public const string Internal = "YOUR_INTERNAL_ENCRYPT_KEY";
        /// <summary>Member、New、KeyOne、AesReCaptch、PhoneNumber 在 EncryptHelper 都落到空字串金鑰</summary>
        public const string Client = "";

        static Aes Create(string key)
        {
            var aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            aes.IV = MD5.HashData(Encoding.UTF8.GetBytes(key));
            return aes;
        }

        public static string Encrypt(string plain, string key)
        {
            using (var aes = Create(key))
                return Convert.ToHexString(aes.EncryptCbc(Encoding.UTF8.GetBytes(plain ?? ""), aes.IV));
        }

        /// <summary>解不開（非 hex、金鑰不符、解出亂碼）時回傳 null。</summary>
        public static string Decrypt(string hex, string key)
        {
            if (string.IsNullOrWhiteSpace(hex)) return null;
            try
            {
                using (var aes = Create(key))
                {
                    string s = new UTF8Encoding(false, true).GetString(aes.DecryptCbc(Convert.FromHexString(hex.Trim()), aes.IV));
                    return s.Any(char.IsControl) ? null : s;
                }
            }
            catch (Exception) { return null; }
        }

        /// <summary>App 送來的值：選擇器對應的金鑰依 EnumEncryptKeyselector 的值可能是空字串或 Internal，兩把都試。</summary>
        public static string Open(string hex) => Decrypt(hex, Client) ?? Decrypt(hex, Internal);

        public static string Sha512(string s) => Convert.ToHexString(SHA512.HashData(Encoding.UTF8.GetBytes(s)));
    }
}
