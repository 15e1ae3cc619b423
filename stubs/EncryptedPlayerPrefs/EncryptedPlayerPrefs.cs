// Replacement of the outside script EncryptedPlayerPrefs: stores values encrypted in PlayerPrefs.
public static class EncryptedPlayerPrefs
{
	public static void SetString(string key, string value) { throw new System.NotImplementedException("issue 3"); }
	public static string GetString(string key) { throw new System.NotImplementedException("issue 3"); }
}
