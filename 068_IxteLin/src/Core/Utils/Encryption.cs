/*
 * Turns strings into Base64 DES ciphertext and back. The key is the first eight characters of the
 * PublicTokenKey app setting, and the same eight bytes are used as key and IV. Encrypt and Decrypt
 * reverse each other only while that setting is unchanged. A failure while decrypting gives an
 * empty string, while a failure while encrypting reaches the caller.
 */
using System;
using System.Configuration;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace IxteLin.Core.Utils
{
    public static class Encryption
    {
        public static string Encrypt(string target)
        {
            return Encrypt(target, ConfigurationManager.AppSettings.Get("PublicTokenKey"));
        }

        public static string Decrypt(string target)
        {
            return Decrypt(target, ConfigurationManager.AppSettings.Get("PublicTokenKey"));
        }

        private static string Decrypt(string stringToDecrypt, string sEncryptionKey)
        {
            try
            {
                byte[] inputByteArray;
                // Substring(0, 8) needs a setting of at least eight characters. A shorter or
                // missing setting throws, and the catch below turns that into an empty result.
                byte[] key = Encoding.UTF8.GetBytes(sEncryptionKey.Substring(0, 8));
                byte[] iv = Encoding.UTF8.GetBytes(sEncryptionKey.Substring(0, 8));
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // Text that is not valid Base64 throws FormatException here, which also ends in an
                // empty string.
                inputByteArray = Convert.FromBase64String(stringToDecrypt);
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(key, iv), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                // The final block is processed here, and its padding is checked and removed. A
                // wrong key or altered ciphertext fails at this point.
                cs.FlushFinalBlock();
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (Exception)
            {
                // A token that cannot be decrypted gives no text, which the token check refuses.
                return string.Empty;
            }
        }

        private static string Encrypt(string stringToEncrypt, string sEncryptionKey)
        {
            try
            {
                byte[] key = Encoding.UTF8.GetBytes(sEncryptionKey.Substring(0, 8));
                byte[] IV = Encoding.UTF8.GetBytes(sEncryptionKey.Substring(0, 8));
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] inputByteArray = Encoding.UTF8.GetBytes(stringToEncrypt);
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(key, IV), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                // Base64 lets the token travel as text. A 5-byte input is padded to one 8-byte
                // block, which gives 12 Base64 characters.
                return Convert.ToBase64String(ms.ToArray());
            }
            catch (Exception)
            {
                // Rethrows the original exception unchanged, with its stack trace intact.
                throw;
            }
        }
       
    }
 
}
