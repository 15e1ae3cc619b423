// Replacement of the outside script EncryptedPlayerPrefs: stores values AES-encrypted in PlayerPrefs.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	// A fixed key of the game's own making.
	private static readonly byte[] KEY = SHA256.HashData(Encoding.UTF8.GetBytes("town game prefs key"));

	// Stored as "iv:cipher", both in base64.
	public static void SetString(string key, string value)
	{
		using(Aes aes = Aes.Create())
		{
			aes.Key = KEY;
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
			PlayerPrefs.SetString(key, Convert.ToBase64String(aes.IV) + ":" + Convert.ToBase64String(cipher));
		}
	}

	// Null for a key never set.
	public static string GetString(string key)
	{
		if(!PlayerPrefs.HasKey(key))
		{
			return null;
		}
		string[] parts = PlayerPrefs.GetString(key).Split(':');
		using(Aes aes = Aes.Create())
		{
			aes.Key = KEY;
			byte[] plain = aes.DecryptCbc(Convert.FromBase64String(parts[1]), Convert.FromBase64String(parts[0]));
			return Encoding.UTF8.GetString(plain);
		}
	}
}
