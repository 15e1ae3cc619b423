// Stand-in of the Prime31 plug-in bases and its JSON extension.
using System.Collections;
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

public static class Prime31StringExtensions
{
	public static Hashtable hashtableFromJson(this string json)
	{
		throw new System.NotImplementedException("issue 6");
	}
}
