using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A tab-separated data file under Resources: one row a line, blank lines and "#" lines skipped.
/// </summary>
public static class DataTable
{
	public static List<string[]> Load(string path)
	{
		List<string[]> rows = new List<string[]>();
		TextAsset asset = (TextAsset)Resources.Load(path, typeof(TextAsset));
		foreach( string line in asset.text.Split('\n') )
		{
			string[] cells = line.TrimEnd('\r').Split('\t');
			if( cells.Length > 1 && !cells[0].StartsWith("#") )
			{
				rows.Add(cells);
			}
		}
		return rows;
	}
}
