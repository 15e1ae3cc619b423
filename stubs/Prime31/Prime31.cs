// Stand-in of the Prime31 plug-in bases and its JSON extension.
using System.Collections;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}

	public class AbstractManager : MonoBehaviour
	{
	}
}

public static class MiniJsonExtensions
{
	// Objects become Hashtables, arrays ArrayLists, numbers doubles.
	public static Hashtable hashtableFromJson(this string json)
	{
		// Malformed JSON throws a JsonException here, where Prime31's MiniJSON decoder returns
		// null instead.
		using(JsonDocument doc = JsonDocument.Parse(json))
		{
			return Read(doc.RootElement) as Hashtable;
		}
	}

	private static object Read(JsonElement value)
	{
		switch(value.ValueKind)
		{
		case JsonValueKind.Object:
			Hashtable table = new Hashtable();
			foreach(JsonProperty p in value.EnumerateObject())
			{
				table[p.Name] = Read(p.Value);
			}
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach(JsonElement item in value.EnumerateArray())
			{
				list.Add(Read(item));
			}
			return list;
		case JsonValueKind.String:
			return value.GetString();
		case JsonValueKind.Number:
			return value.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}
}
