/*
 * Drives the town scene without a player: Main reads the platform and the data= and away= options,
 * resets the engine, starts the game and builds the town, then reads commands from standard input
 * until quit or end of input. Each command turns into engine input (touch frames, a key press, a
 * pause broadcast). Most commands are then followed by FRAMES_AFTER_INPUT more frames so the scene
 * can react. Describe then reads the camera's children, the building signs, the save's money and
 * the plug-in flags to print what is visible. Touch, TextOf, Marker and Join only serve Main and
 * Describe.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using EasyMotion2D;

/// <summary>
/// The start: plays the town scene as Unity would. Arguments: the platform (android, the default,
/// or iphone), then optionally data=FOLDER (where the save is kept; the player's data folder by
/// default) and away=Forge,Pub (the buildings whose owner is away, as the story would set them).
/// Commands on standard input, one a line: tap NAME, drag DX, back, pause, resume, frames N, quit.
/// After each it prints what the screen shows.
/// </summary>
public static class Program
{
	// Half a second passes after each of the player's inputs.
	private const int FRAMES_AFTER_INPUT = 15;

	public static int Main(string[] args)
	{
		// Any first argument other than iphone gives Android, including no arguments or a first
		// argument that is a data= or away= option.
		RuntimePlatform platform = (args.Length > 0 && args[0] == "iphone") ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
		string dataPath = Application.persistentDataPath;
		List<OwnerMissing> away = new List<OwnerMissing>();
		// Every argument is checked, the platform one too; a later data= replaces an earlier one,
		// and several away= options add up.
		foreach (string arg in args)
		{
			if (arg.StartsWith("data="))
			{
				dataPath = arg.Substring(5);
			}
			else if (arg.StartsWith("away="))
			{
				foreach (string area in arg.Substring(5).Split(','))
				{
					OwnerMissing missing = new OwnerMissing();
					// Enum.Parse is case-sensitive and throws on an unknown or empty name, so
					// away=Forge,Inn or away= ends the program.
					missing._area = (OwnerHideBuildingType)Enum.Parse(typeof(OwnerHideBuildingType), area);
					// The speech key is Block_ followed by the name as typed, e.g. Block_Pub.
					missing._blockSpeech = "Block_" + area;
					away.Add(missing);
				}
			}
		}

		// Reset clears every object, the clock and the input, and points player prefs at dataPath,
		// so it has to come before StartGame.
		EngineHost.Reset(dataPath, platform);
		GameManager manager = TownScene.StartGame();
		// When no away= is given, ownerMissingArray keeps what StartGame set; when one is given,
		// the list is installed between StartGame and Build.
		if (away.Count > 0)
		{
			manager.ownerMissingArray = away.ToArray();
		}
		TownScene.Build();
		EngineHost.RunFrames(FRAMES_AFTER_INPUT);
		Console.WriteLine("> start " + platform);
		Console.Write(Describe());

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Splitting at most once keeps everything after the first space as one argument, so a
			// tap name may contain spaces; an empty line gives an empty command and gets the help
			// text.
			string[] words = line.Trim().Split(' ', 2);
			string argument = (words.Length > 1) ? words[1].Trim() : string.Empty;
			Console.WriteLine("> " + line.Trim());
			switch (words[0])
			{
			case "tap":
				// ScreenPoint gives null when the named part isn't on screen; then no input and no
				// frames run.
				Vector3? point = TownScene.ScreenPoint(argument);
				if (point == null)
				{
					Console.WriteLine("no " + argument + " on screen");
					continue;
				}
				Touch(point.Value, point.Value);
				break;
			case "drag":
				// A drag always starts at (480, 320) and moves only along x; float.Parse throws on
				// a missing or non-numeric DX and ends the program.
				Touch(new Vector3(480.0f, 320.0f), new Vector3(480.0f + float.Parse(argument), 320.0f));
				break;
			case "back":
				EngineHost.PressKey(KeyCode.Escape);
				break;
			case "pause":
				// A paused player runs no frames.
				EngineHost.Pause(true);
				Console.Write(Describe());
				continue;
			case "resume":
				EngineHost.Pause(false);
				break;
			case "frames":
				// frames N runs exactly N frames, without the extra half second; int.Parse throws
				// on a bad N.
				EngineHost.RunFrames(int.Parse(argument));
				Console.Write(Describe());
				continue;
			case "quit":
				EngineHost.Quit();
				Console.Write(Describe());
				return 0;
			default:
				Console.WriteLine("commands: tap NAME, drag DX, back, pause, resume, frames N, quit");
				continue;
			}
			// Only tap, drag, back and resume get here: the others have already continued or
			// returned.
			EngineHost.RunFrames(FRAMES_AFTER_INPUT);
			Console.Write(Describe());
		}
		// End of input also returns 0, but unlike quit it broadcasts no OnApplicationQuit.
		return 0;
	}

	// The finger goes down at from, moves to to in four steps and lifts there.
	private static void Touch(Vector3 from, Vector3 to)
	{
		EngineHost.TouchDown(from);
		// Only x is compared, so a tap (same point) takes two frames, down and up. A drag of 100
		// takes six: down at 480, moves at 505, 530, 555 and 580, then up at 580.
		for (int i = 1; i <= 4 && (from.x != to.x); i++)
		{
			EngineHost.TouchMove(Vector3.Lerp(from, to, i / 4.0f));
		}
		EngineHost.TouchUp(to);
	}

	/// <summary>
	/// What the screen shows, one line a part.
	/// </summary>
	public static string Describe()
	{
		StringBuilder text = new StringBuilder();
		CommonSaveData save = GameManager.instance.commonSaveData;
		// An empty level name, as right after Reset, is printed as Town.
		string scene = (Application.loadedLevelName.Length > 0) ? Application.loadedLevelName : "Town";
		Camera camera = Camera.main;
		// With no main camera, only the scene line and the money line are printed.
		if (camera == null)
		{
			text.AppendLine("scene " + scene);
		}
		else
		{
			Transform view = camera.transform;
			string building = "Street";
			// The last active child of BG_Buildings wins; when none is active, the view counts as
			// the Street.
			foreach (Transform background in view.Find("BG_Buildings"))
			{
				if (background.gameObject.active)
				{
					building = background.name;
				}
			}
			text.AppendLine("scene " + scene + " | camera x " + view.position.x + " | in " + building);

			List<string> parts = new List<string>();
			GameObject signs = GameObject.Find("BuildingSigns");
			if (signs != null)
			{
				foreach (Transform sign in signs.transform)
				{
					// A sign is listed when its x minus the camera's x lies in 0..960, e.g. camera
					// 500 and sign 1400 give 900, so it is listed.
					float x = sign.position.x - view.position.x;
					if (sign.gameObject.active && x >= 0.0f && x <= 960.0f)
					{
						parts.Add(sign.name + " \"" + TextOf(sign.Find("Text")) + "\"" + Marker(sign, "Event", " (event)") + Marker(sign, "New", " (new)"));
					}
				}
			}
			text.AppendLine("signs: " + Join(parts));

			parts.Clear();
			foreach (string name in new string[] { "BackButton", "Btn_ConnectAdSite", "Btn_Leaderboard", "EventIndicatorLeft", "EventIndicatorRight" })
			{
				if (view.Find(name).gameObject.active)
				{
					parts.Add(name);
				}
			}
			text.AppendLine("buttons and arrows: " + Join(parts));

			parts.Clear();
			foreach (Transform child in view)
			{
				// A child shows the text of its Text child or, failing that, its own text;
				// children with neither are left out.
				string shown = TextOf(child.Find("Text")) ?? TextOf(child);
				if (child.gameObject.active && shown != null)
				{
					// Only the Title also gets its local y, so a moving title shows in the output.
					string part = child.name + (child.name == "Title" ? " y " + child.localPosition.y : string.Empty) + " \"" + shown + "\"";
					foreach (Transform button in child)
					{
						// A child's buttons are its children that have a BoxCollider2D and a shown
						// Text, listed in brackets.
						if (button.GetComponent<BoxCollider2D>() != null && TextOf(button.Find("Text")) != null)
						{
							part += " [" + button.name + "]";
						}
					}
					parts.Add(part);
				}
			}
			// Display is looked up only inside a building; its Gold and Sefirah texts are printed
			// as gold and paid.
			Transform display = (building != "Street") ? view.Find("BG_Buildings/" + building + "/Display") : null;
			if (display != null && display.gameObject.active)
			{
				parts.Add("Display gold " + TextOf(display.Find("Gold")) + " paid " + TextOf(display.Find("Sefirah")));
			}
			text.AppendLine("texts: " + Join(parts));

			Transform cover = view.Find("ScreenBlackOut");
			// The black-out line appears only while the alpha is above zero, printed with two
			// decimals.
			if (cover != null && cover.GetComponent<SpriteRenderer>().color.a > 0.0f)
			{
				text.AppendLine("screen black " + cover.GetComponent<SpriteRenderer>().color.a.ToString("0.00"));
			}
		}

		GameObject sound = GameObject.Find("SoundManager");
		AudioSource music = (sound != null) ? sound.GetComponent<AudioSource>() : null;
		// This money line is printed whether or not there is a camera; music shows the clip name
		// only while the SoundManager's source is playing.
		text.AppendLine("money: gold " + save._ownGolds + ", paid " + save._ownSefirahs
			+ " | music " + ((music != null && music.isPlaying) ? music.clip.name : "off")
			+ (TapjoyPlugin.isOfferWallShown ? " | offer wall shown" : string.Empty)
			+ (GameCenterBinding.shownLeaderboardId != null ? " | leaderboard shown" : string.Empty));
		return text.ToString();
	}

	// The text of a shown text object, or null.
	private static string TextOf(Transform textObject)
	{
		BitmapFontTextRenderer renderer = (textObject != null) ? textObject.GetComponent<BitmapFontTextRenderer>() : null;
		// Gives null for a missing object, a missing or invisible renderer, or an inactive object,
		// so callers can use ?? and null tests.
		return (renderer != null && renderer.visible && textObject.gameObject.active) ? renderer.text : null;
	}

	private static string Marker(Transform sign, string name, string marker)
	{
		Transform icon = sign.Find(name);
		// Gives the marker only when the named child exists, is active and its sprite is visible.
		return (icon != null && icon.gameObject.active && icon.GetComponent<SpriteRenderer>().visible) ? marker : string.Empty;
	}

	private static string Join(List<string> parts)
	{
		// An empty list prints as a single dash.
		return (parts.Count > 0) ? string.Join(", ", parts) : "-";
	}
}
