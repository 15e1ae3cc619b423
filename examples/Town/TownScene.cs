using System;
using UnityEngine;
using EasyMotion2D;

/// <summary>
/// The town scene's objects, made as Unity's scene load would: the camera with its children and
/// scripts, the street, the signs, the scene data, and last the scene's controller, so its Awake
/// finds the rest. The camera's x is the screen's left edge: x 0 shows 0..960 of the 1920 street.
/// </summary>
public static class TownScene
{
	private static readonly string[] SIGNS = { "Barrack", "Forge", "Pub", "HallOfFame", "BlackMarket", "Gate" };
	private static readonly float[] SIGN_X = { 160.0f, 420.0f, 700.0f, 1060.0f, 1400.0f, 1780.0f };
	private static readonly string[] BUILDINGS = { "Barrack", "Forge", "HallOfFame", "Pub", "BlackMarket" };

	/// <summary>
	/// The town is never the first scene: the scene before it made GameManager, whose Awake starts
	/// the store and the ads, and ran frames while their first answers came back.
	/// </summary>
	public static GameManager StartGame()
	{
		GameManager manager = GameManager.instance;
		EngineHost.RunFrames(5);
		return manager;
	}

	public static TownSceneController Build()
	{
		// The camera's children first: its scripts' Awake look them up.
		GameObject camera = new GameObject("Main Camera");
		Child(camera, "EventIndicatorLeft", 40.0f, 320.0f, typeof(SpriteRenderer)).active = false;
		Child(camera, "EventIndicatorRight", 920.0f, 320.0f, typeof(SpriteRenderer)).active = false;
		GameObject buildings = Child(camera, "BG_Buildings", 0.0f, 0.0f);
		foreach (string name in BUILDINGS)
		{
			GameObject background = Child(buildings, name, 0.0f, 0.0f, typeof(SpriteRenderer));
			GameObject display = Child(background, "Display", 0.0f, 0.0f);
			Child(display, "Gold", 640.0f, 610.0f, typeof(BitmapFontTextRenderer));
			Child(display, "Sefirah", 820.0f, 610.0f, typeof(BitmapFontTextRenderer));
			background.SetActiveRecursively(false);
		}
		GameObject title = Child(camera, "Title", 0.0f, 700.0f);
		Child(title, "Text", 480.0f, 0.0f, typeof(BitmapFontTextRenderer));
		Child(title, "TextShadow", 482.0f, -2.0f, typeof(BitmapFontTextRenderer));
		Button(camera, "BackButton", 60.0f, 580.0f);
		Button(camera, "Btn_ConnectAdSite", 900.0f, 580.0f);
		Button(camera, "Btn_Leaderboard", 900.0f, 470.0f);
		foreach (Type script in new Type[] { typeof(Camera), typeof(DefaultFlicker), typeof(TownSceneDirector), typeof(BarrackController),
			typeof(ForgeController), typeof(HallOfFameController), typeof(PubController), typeof(BlackMarketController) })
		{
			camera.AddComponent(script);
		}

		GameObject street = new GameObject("BG_Street");
		Child(street, "00", 0.0f, 0.0f, typeof(SpriteRenderer));
		Child(street, "01", 960.0f, 0.0f, typeof(SpriteRenderer));

		GameObject signs = new GameObject("BuildingSigns");
		for (int i = 0; i < SIGNS.Length; i++)
		{
			GameObject sign = Child(signs, SIGNS[i], SIGN_X[i], 240.0f, typeof(SpriteRenderer), typeof(BoxCollider2D));
			sign.GetComponent<BoxCollider2D>().size = new Vector2(200.0f, 100.0f);
			Hide(Child(sign, "Select", 0.0f, 0.0f, typeof(SpriteRenderer)));
			Child(sign, "Text", 0.0f, 0.0f, typeof(BitmapFontTextRenderer));
			Child(sign, "TextShadow", 2.0f, -2.0f, typeof(BitmapFontTextRenderer));
			if (SIGNS[i] != "Gate")
			{
				Hide(Child(sign, "Event", 0.0f, 90.0f, typeof(SpriteRenderer)));
			}
			if (SIGNS[i] == "Pub" || SIGNS[i] == "HallOfFame")
			{
				Hide(Child(sign, "New", 90.0f, 60.0f, typeof(SpriteRenderer)));
			}
		}

		GameObject sceneData = new GameObject("SceneData", typeof(StageData));
		sceneData.GetComponent<StageData>()._mainBGM = (AudioClip)Resources.Load("Sound/TownBGM", typeof(AudioClip));

		return new GameObject("TownSceneController", typeof(TownSceneController)).GetComponent<TownSceneController>();
	}

	/// <summary>
	/// Where a touch finds the named sign, camera button, speech or popup button: its collider's
	/// centre (or its position) in screen coordinates. Null when nothing of that name is shown.
	/// </summary>
	public static Vector3? ScreenPoint(string name)
	{
		Camera camera = Camera.main;
		if (camera == null)
		{
			return null;
		}
		Transform cameraChild = camera.transform.Find(name);
		GameObject[] candidates = { GameObject.Find("BuildingSigns/" + name), (cameraChild != null) ? cameraChild.gameObject : null, GameObject.Find(name) };
		foreach (GameObject target in candidates)
		{
			if (target != null && target.active)
			{
				BoxCollider2D box = target.GetComponent<BoxCollider2D>();
				Vector3 centre = (box != null) ? new Vector3(box.center.x, box.center.y) : Vector3.zero;
				Vector3 point = target.transform.position + centre - camera.transform.position;
				return (point.x >= 0.0f && point.x <= 960.0f && point.y >= 0.0f && point.y <= 640.0f) ? point : null;
			}
		}
		return null;
	}

	private static GameObject Child(GameObject parent, string name, float x, float y, params Type[] components)
	{
		GameObject child = new GameObject(name, components);
		child.transform.parent = parent.transform;
		child.transform.localPosition = new Vector3(x, y);
		return child;
	}

	private static void Hide(GameObject sprite)
	{
		sprite.GetComponent<SpriteRenderer>().visible = false;
	}

	private static void Button(GameObject camera, string name, float x, float y)
	{
		GameObject button = Child(camera, name, x, y, typeof(BoxCollider2D));
		button.GetComponent<BoxCollider2D>().size = new Vector2(100.0f, 80.0f);
		Child(button, "SpriteOrg", 0.0f, 0.0f, typeof(SpriteRenderer));
		Hide(Child(button, "SpriteSel", 0.0f, 0.0f, typeof(SpriteRenderer)));
	}
}
