// Stand-in for the maker's Telbebex.Common Crypto and Licensing (the originals can't be had), written
// from JalreTia's LicenseForm. Crypto is a plain AES cipher with a key of this stand-in's own, not the
// maker's. The maker's licence numbers can't be had either: this Licensing makes the serial number and
// knows no licence number, so every number is refused.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Telbebex.Common
{
	/// <summary>Encrypts the texts that LicenseForm keeps in the registry.</summary>
	public static class Crypto
	{
		static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("Telbebex.Common.Crypto stand-in key"));
		static readonly byte[] IV = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("Telbebex.Common.Crypto stand-in IV"));

		public static string EncryptText(string text)
		{
			using (Aes aes = Aes.Create())
			using (ICryptoTransform encryptor = aes.CreateEncryptor(Key, IV))
			{
				byte[] data = Encoding.UTF8.GetBytes(text);
				return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
			}
		}

		/// <summary>"Bad Data" when the text is no whole output of EncryptText.</summary>
		public static string DecryptText(string text)
		{
			try
			{
				using (Aes aes = Aes.Create())
				using (ICryptoTransform decryptor = aes.CreateDecryptor(Key, IV))
				{
					byte[] data = Convert.FromBase64String(text);
					return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
				}
			}
			catch
			{
				return "Bad Data";
			}
		}
	}

	public class Licensing
	{
		public bool Extended;

		/// <summary>The 25-digit serial number of a user id.</summary>
		public string GenTN(string userId)
		{
			byte[] hash = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(userId));
			StringBuilder serial = new StringBuilder();
			for (int i = 0; i < 25; i++)
				serial.Append((char)('0' + hash[i] % 10));
			return serial.ToString();
		}

		/// <summary>The serial number that a licence number was given for: none (null, which no serial equals), as this stand-in knows no licence number.</summary>
		public string CheckNumber(string license, string serial, bool update)
		{
			return CheckNumber(license, serial);
		}

		public string CheckNumber(string license, string serial)
		{
			return null;
		}

		/// <summary>The user id in a licence number: none, as this stand-in knows no licence number.</summary>
		public string ExtractUserID(string license, string serial)
		{
			return "";
		}

		/// <summary>Passes no licence number: cs is left as it is.</summary>
		public void bLogSqr(string license, ref string cs)
		{
		}
	}
}
