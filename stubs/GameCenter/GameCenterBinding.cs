// Stand-in of the Game Center plug-in (sign-in and leaderboard): the local player signs in on
// request on iPhone; showing a leaderboard only records which one is shown.
using UnityEngine;

public static class GameCenterBinding
{
	private static bool _isPlayerAuthenticated = false;
	private static string _shownLeaderboardId = null;

	static GameCenterBinding()
	{
		EngineHost.onReset += () => { _isPlayerAuthenticated = false; _shownLeaderboardId = null; };
	}

	// What the player sees: the leaderboard on screen, or null.
	public static string shownLeaderboardId
	{
		get { return _shownLeaderboardId; }
	}

	public static void authenticateLocalPlayer()
	{
		_isPlayerAuthenticated = Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static bool isPlayerAuthenticated()
	{
		return _isPlayerAuthenticated;
	}

	public static void showLeaderboard(string leaderboardId)
	{
		_shownLeaderboardId = leaderboardId;
	}
}
