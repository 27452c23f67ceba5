using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace OblaVo.Utilities
{
	/// <summary>
	/// Hashing and pass-phrase encryption of text and files. Text is read as UTF-8 and results are
	/// Base64, as elsewhere in the product. Encrypted data is: a random salt, the IV, then the
	/// cipher text (CBC, PKCS7); the key is derived from the pass phrase and salt (PBKDF2).
	/// Without a named algorithm the framework defaults are used: SHA-1 and Rijndael.
	/// </summary>
	public static class Cryptography
	{
		private const int SaltSize = 16;
		private const int KeyIterations = 1000;

		public static string GetHash<T>(string text) where T : HashAlgorithm, new()
		{
			using (T algorithm = new T())
			{
				return Convert.ToBase64String(algorithm.ComputeHash(Encoding.UTF8.GetBytes(text)));
			}
		}

		public static string GetHash(string text)
		{
			return GetHash<SHA1Managed>(text);
		}

		public static string Encrypt(string text, string passPhrase)
		{
			return Convert.ToBase64String(Encrypt<RijndaelManaged>(Encoding.UTF8.GetBytes(text), passPhrase));
		}

		/// <summary>
		/// Encrypts the file in place.
		/// </summary>
		public static void EncryptFile<T>(string fileName, string passPhrase) where T : SymmetricAlgorithm, new()
		{
			File.WriteAllBytes(fileName, Encrypt<T>(File.ReadAllBytes(fileName), passPhrase));
		}

		/// <summary>
		/// Throws CryptographicException when the file was not encrypted this way with this pass
		/// phrase.
		/// </summary>
		public static string DecryptFileToString<T>(string fileName, string passPhrase) where T : SymmetricAlgorithm, new()
		{
			byte[] plain = Decrypt<T>(File.ReadAllBytes(fileName), passPhrase);
			using (StreamReader reader = new StreamReader(new MemoryStream(plain), Encoding.UTF8, true))
			{
				return reader.ReadToEnd();
			}
		}

		public static string DecryptFileToString(string fileName, string passPhrase)
		{
			return DecryptFileToString<RijndaelManaged>(fileName, passPhrase);
		}

		private static byte[] Encrypt<T>(byte[] plain, string passPhrase) where T : SymmetricAlgorithm, new()
		{
			byte[] salt = new byte[SaltSize];
			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				random.GetBytes(salt);
			}
			using (T algorithm = new T())
			{
				algorithm.Key = DeriveKey(passPhrase, salt, algorithm);
				algorithm.GenerateIV();
				using (MemoryStream output = new MemoryStream())
				{
					output.Write(salt, 0, salt.Length);
					output.Write(algorithm.IV, 0, algorithm.IV.Length);
					using (CryptoStream crypto = new CryptoStream(output, algorithm.CreateEncryptor(), CryptoStreamMode.Write))
					{
						crypto.Write(plain, 0, plain.Length);
						crypto.FlushFinalBlock();
						return output.ToArray();
					}
				}
			}
		}

		private static byte[] Decrypt<T>(byte[] data, string passPhrase) where T : SymmetricAlgorithm, new()
		{
			using (T algorithm = new T())
			{
				int ivSize = algorithm.BlockSize / 8;
				if (data.Length < SaltSize + ivSize + ivSize)
					throw new CryptographicException("The data is too short to be encrypted data.");

				byte[] salt = new byte[SaltSize];
				byte[] iv = new byte[ivSize];
				Buffer.BlockCopy(data, 0, salt, 0, SaltSize);
				Buffer.BlockCopy(data, SaltSize, iv, 0, ivSize);
				algorithm.Key = DeriveKey(passPhrase, salt, algorithm);
				algorithm.IV = iv;

				int offset = SaltSize + ivSize;
				using (ICryptoTransform decryptor = algorithm.CreateDecryptor())
				{
					return decryptor.TransformFinalBlock(data, offset, data.Length - offset);
				}
			}
		}

		private static byte[] DeriveKey(string passPhrase, byte[] salt, SymmetricAlgorithm algorithm)
		{
			using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(passPhrase, salt, KeyIterations))
			{
				return derive.GetBytes(algorithm.KeySize / 8);
			}
		}
	}
}
