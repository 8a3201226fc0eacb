/*
 * Encrypts and decrypts strings with AES in CBC mode with PKCS7 padding, writing ciphertext as
 * uppercase hex. The static Encrypt and Decrypt first set which of two built-in passphrases to
 * use. They then build a new instance whose constructor derives the key (SHA-256 of the
 * passphrase) and the IV (MD5 of the passphrase) from that choice. Text must therefore be
 * decrypted with the same selector it was encrypted with. A separate SHA-512 helper returns a hex
 * digest.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Com.BrinoNex.FlightTicket.Droid
{
    public class EncryptHelper
    {
        //AES 加/解密
        private const string EncryptKey_1 = "YOUR_APP_ENCRYPT_KEY";
        private const string EncryptKey_2 = "YOUR_INTERNAL_ENCRYPT_KEY";
        /// <summary>
        /// Static selection read by the constructor; Encrypt and Decrypt set it just before
        /// constructing.
        /// </summary>
        private static EnumEncryptKeyselector _key;
        /// <summary>
        /// Returns a 32-byte SHA-256 digest, so AES runs with a 256-bit key.
        /// </summary>
        byte[] getKeyData()
        {
            SHA256 _sha256 = SHA256.Create();
            string KeyOri = "";
            switch (_key)
            {
                case EnumEncryptKeyselector.APP:
                    KeyOri = EncryptKey_1;
                    break;
                case EnumEncryptKeyselector.Internal:
                    KeyOri = EncryptKey_2;
                    break;
            }
            var b_OriKey = _sha256.ComputeHash(Encoding.UTF8.GetBytes(KeyOri));
            return b_OriKey;
        }

        /// <summary>
        /// Returns a 16-byte MD5 digest, which matches the 16-byte AES block size the IV needs.
        /// </summary>
        byte[] getIVData()
        {
            string KeyOri = "";
            switch (_key)
            {
                case EnumEncryptKeyselector.APP:
                    KeyOri = EncryptKey_1;
                    break;
                case EnumEncryptKeyselector.Internal:
                    KeyOri = EncryptKey_2;
                    break;
            }
            MD5 _md5 = new MD5CryptoServiceProvider();
            var md5code = _md5.ComputeHash(Encoding.UTF8.GetBytes(KeyOri));
            return md5code;
        }

        RijndaelManaged provider_AES;
        public EncryptHelper()
        {
            provider_AES = new RijndaelManaged()
            {
                IV = this.getIVData(),
                Key = this.getKeyData(),
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7
            };
        }

        public string AesEncrypt(string content)
        {
            var b_Data = Encoding.UTF8.GetBytes(content);
            // A fresh encryptor is made per call; for example, a 5-byte UTF-8 input pads to one
            // 16-byte block, giving 32 hex characters.
            var b_encrypt = provider_AES.CreateEncryptor().TransformFinalBlock(b_Data, 0, b_Data.Length);
            var result = ByteArrayToHexString(b_encrypt);
            return result;
        }

        /// <summary>
        /// SHA512雜湊加密 需求修正情況下使用
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static string Encrypt_SHA(string content)
        {
            SHA512 _sha512 = SHA512.Create();
            var SHA512Data = _sha512.ComputeHash(Encoding.UTF8.GetBytes(content));
            var result = ByteArrayToHexString(SHA512Data);
            return result;
        }

        public string AesDecrypt(string content)
        {
            var b_Data = HexStringToByteArray(content);
            // Throws if the bytes are not whole padded blocks or the padding check fails.
            var b_decyp = provider_AES.CreateDecryptor().TransformFinalBlock(b_Data, 0, b_Data.Length);
            var result = Encoding.UTF8.GetString(b_decyp);
            return result;
        }

        static string ByteArrayToHexString(byte[] data)
        {
            // BitConverter gives "0A-FF"; removing the dashes yields "0AFF".
            var result = BitConverter.ToString(data).Replace("-", string.Empty);
            return result;
        }

        static byte[] HexStringToByteArray(string hex)
        {
            // Takes each even index and parses two hex digits, so "0AFF" gives {0x0A, 0xFF}; an
            // odd length makes the last Substring throw.
            Byte[] bytes = Enumerable.Range(0, hex.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(hex.Substring(x, 2), 16)).ToArray();
            return bytes;
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="content"></param>
        /// <param name="key">EncryptKey_1:APP 其他:內部</param>
        /// <returns></returns>
        public static string Encrypt(string content, EnumEncryptKeyselector key = EnumEncryptKeyselector.Internal)
        {
            _key = key;
            return new EncryptHelper().AesEncrypt(content);
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="content"></param>
        /// <param name="key">EncryptKey_1:APP 其他:內部</param>
        /// <returns></returns>
        public static string Decrypt(string content, EnumEncryptKeyselector key = EnumEncryptKeyselector.Internal)
        {
            _key = key;
            // Blank input returns an empty string without decrypting; Encrypt has no such check.
            if (!string.IsNullOrWhiteSpace(content))
                return new EncryptHelper().AesDecrypt(content);
            else
                return string.Empty;
        }
    }
}
