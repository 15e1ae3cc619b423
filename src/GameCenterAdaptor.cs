public class GameCenterAdaptor
{
	public static GameCenterAdaptor instance
	{
		get { throw new System.NotImplementedException("issue 7"); }
	}

	public bool isAvailableGameCenter
	{
		get { throw new System.NotImplementedException("issue 7"); }
	}

	public void ShowLeaderboard() { throw new System.NotImplementedException("issue 7"); }
}
