using System;
using System.Security.Cryptography;
using System.Text;

namespace CymeTro.ControlCentre
{
	/// <summary>
	/// Encryption of the licence data. Key and IV are both derived from the key text, so the same
	/// text and key always give the same ciphertext, which Registration compares.
	/// </summary>
	public static class Encryptor
	{
		public static string Encrypt(string text, string key)
		{
			byte[] plain = Encoding.UTF8.GetBytes(text);
			using (SymmetricAlgorithm algorithm = CreateAlgorithm(key))
			{
				return Convert.ToBase64String(algorithm.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
			}
		}

		// Throws when the text is not a ciphertext of this key
		public static string Decrypt(string text, string key)
		{
			byte[] cipher = Convert.FromBase64String(text);
			using (SymmetricAlgorithm algorithm = CreateAlgorithm(key))
			{
				return Encoding.UTF8.GetString(algorithm.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
			}
		}

		// A null key throws here
		private static SymmetricAlgorithm CreateAlgorithm(string key)
		{
			Rfc2898DeriveBytes derived = new Rfc2898DeriveBytes(key, Encoding.UTF8.GetBytes(RegConst.REG_COMPANY_NAME + "Encryptor"), 1000);
			SymmetricAlgorithm algorithm = Aes.Create();
			algorithm.Key = derived.GetBytes(32);
			algorithm.IV = derived.GetBytes(16);
			return algorithm;
		}
	}
}
