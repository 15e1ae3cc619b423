using System;

/// <summary>
/// 패시브 스킬. Init marks it initialised; ReleaseSelf clears the mark.
/// </summary>
[Serializable]
public class PassiveAbility
{
	private bool _isInit = false;

	public bool isInit
	{
		get { return _isInit; }
	}

	public void Init()
	{
		_isInit = true;
	}

	public void ReleaseSelf()
	{
		_isInit = false;
	}
}
