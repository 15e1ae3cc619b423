using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's texts in the current language, from the text table under Resources: one row a key,
/// then one tab-separated column a LanguageType, in the enum's order.
/// </summary>
public static class TextManager
{
	private static Dictionary<string, string[]> _table = null;

	public static string GetText(string key)
	{
		if( _table == null )
		{
			LoadTable();
		}
		return _table[key][(int)GameManager.instance.commonSaveData._language];
	}

	private static void LoadTable()
	{
		_table = new Dictionary<string, string[]>();
		TextAsset asset = (TextAsset)Resources.Load("Text/TextTable", typeof(TextAsset));
		foreach( string line in asset.text.Split('\n') )
		{
			string[] cells = line.TrimEnd('\r').Split('\t');
			if( cells.Length > 1 )
			{
				_table[cells[0]] = cells[1..];
			}
		}
	}
}
