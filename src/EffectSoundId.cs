/// <summary>
/// Effect sound ids; only Btn_01 is declared.
/// </summary>
public enum EffectSoundId
{
	Btn_01,
}
