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
		foreach( string[] cells in DataTable.Load("Text/TextTable") )
		{
			_table[cells[0]] = cells[1..];
		}
	}
}
