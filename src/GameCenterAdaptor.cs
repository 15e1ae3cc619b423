/*
 * Wraps GameCenterBinding behind a single instance made on first use. Making the instance starts
 * the local player's sign-in on iPhone. ShowLeaderboard opens the leaderboard only on iPhone with
 * a signed-in player and does nothing otherwise. On other platforms no binding call is ever made.
 */
using UnityEngine;

/// <summary>
/// Game Center, on iPhone only: signs the local player in when made.
/// </summary>
public class GameCenterAdaptor
{
	private const string LEADERBOARD_ID = "YOUR_GAMECENTER_LEADERBOARD_ID";

	private static GameCenterAdaptor _instance = null;

	#region properties
	public static GameCenterAdaptor instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = new GameCenterAdaptor();
			}
			return _instance;
		}
	}

	public bool isAvailableGameCenter
	{
		get { return Application.platform == RuntimePlatform.IPhonePlayer && GameCenterBinding.isPlayerAuthenticated(); }
	}
	#endregion

	#region public methods
	private GameCenterAdaptor()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			GameCenterBinding.authenticateLocalPlayer();
		}
	}

	public void ShowLeaderboard()
	{
		if( isAvailableGameCenter )
		{
			GameCenterBinding.showLeaderboard(LEADERBOARD_ID);
		}
	}
	#endregion
}
