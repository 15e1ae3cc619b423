/// <summary>
/// Implemented by whatever must hear that a battle timer has finished.
/// </summary>
public interface IBattleTimerCallback
{
	void TimeComplete();
}
