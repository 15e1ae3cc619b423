/// <summary>
/// Told once a flick has completed.
/// </summary>
public interface iFlickerListener
{
	void FlickingComplete();
}
