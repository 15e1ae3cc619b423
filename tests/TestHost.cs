// Test helper: each test starts the engine stand-in afresh, with the game's singletons gone, as a
// new start of the program would; Restart keeps the stored prefs (a second start).
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class TestHost
{
	private static string _dataPath;

	public static void Fresh(RuntimePlatform platform = RuntimePlatform.Android)
	{
		_dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Restart(platform);
	}

	public static void Restart(RuntimePlatform platform = RuntimePlatform.Android)
	{
		EngineHost.Reset(_dataPath, platform);
		foreach(Type type in typeof(GameManager).Assembly.GetTypes())
		{
			FieldInfo field = type.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			if(field != null && !type.IsGenericTypeDefinition)
			{
				field.SetValue(null, null);
			}
		}
		GameManager.QUIT_APP = false;
	}

	// The Google store's product id of a pack, as the adaptor holds it.
	public static string GoogleProductId(int index)
	{
		FieldInfo ids = typeof(GoogleIAPAdaptor).GetField("_productIds", BindingFlags.Instance | BindingFlags.NonPublic);
		return ((string[])ids.GetValue(IAPAdaptor.instance))[index];
	}

	public static void Tap(Vector3 screenPoint)
	{
		EngineHost.TouchDown(screenPoint);
		EngineHost.TouchUp(screenPoint);
	}
}
