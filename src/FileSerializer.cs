using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace WELDAVIK_Utilities
{
	/// <summary>
	/// How a save file is written. CRYPTO encrypts it with AES, so the file holds none of the plain
	/// data.
	/// </summary>
	public enum MODE {
		CRYPTO,
	}

	/// <summary>
	/// Saves and loads serializable objects as files in the persistent data folder.
	/// </summary>
	public static class FileSerializer {

		// The same key on every start, so a later start can read what an earlier one wrote. Each file
		// begins with its own random IV.
		private static readonly byte[] KEY = SHA256.HashData(Encoding.UTF8.GetBytes("WELDAVIK_Utilities.FileSerializer"));
		private const int IV_LENGTH = 16;

		private static string FilePath(string file)
		{
			return Path.Combine(Application.persistentDataPath, file);
		}

		public static bool Exists(string file)
		{
			return File.Exists(FilePath(file));
		}

		public static void Serialize(string file, object obj, MODE mode)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			using (FileStream stream = File.Create(FilePath(file)))
			using (Aes aes = Aes.Create()) {
				aes.Key = KEY;
				aes.GenerateIV();
				stream.Write(aes.IV, 0, IV_LENGTH);
				using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write)) {
					new BinaryFormatter().Serialize(crypto, obj);
				}
			}
		}

		public static T DeSerialize<T>(string file, MODE mode)
		{
			using (FileStream stream = File.OpenRead(FilePath(file)))
			using (Aes aes = Aes.Create()) {
				byte[] iv = new byte[IV_LENGTH];
				stream.ReadExactly(iv, 0, IV_LENGTH);
				aes.Key = KEY;
				aes.IV = iv;
				using (CryptoStream crypto = new CryptoStream(stream, aes.CreateDecryptor(), CryptoStreamMode.Read)) {
					return (T)new BinaryFormatter().Deserialize(crypto);
				}
			}
		}
	}
}
