using UnityEngine;
using System;

/// <summary>
/// Each property wraps the backing event. Assigning replaces every handler, while += reads,
/// combines and writes back, so existing handlers survive.
/// </summary>
public class AdListener : MonoBehaviour
{
	#region events
	protected event Action _onInit;
	/// <summary>
	/// 광고 서버 초기화 결과 이벤트 리스너
	/// </summary>
	public Action onInit
	{
		get { return _onInit; }
		set { _onInit = value; }
	}

	protected event Action _onFailToInit;
	/// <summary>
	/// 광고 서버 초기화 결과 이벤트 리스너
	/// </summary>
	public Action onFailToInit
	{
		get { return _onFailToInit; }
		set { _onFailToInit = value; }
	}

	/// <summary>
	/// TapjoyAdAdaptor subscribes here in its constructor, before Init connects.
	/// </summary>
	protected event Action _onConnect;
	/// <summary>
	/// 광고 네트워크 서버로 접속 성공한 뒤 호출되는 이벤트 리스너
	/// </summary>
	public Action onConnect
	{
		get { return _onConnect; }
		set { _onConnect = value; }
	}

	protected event Action _onFailToConnect;
	/// <summary>
	/// 광고 네트워크 서버로 접속 실패한 뒤 호출되는 이벤트 리스너
	/// </summary>
	public Action onFailToConnect
	{
		get { return _onFailToConnect; }
		set { _onFailToConnect = value; }
	}

	/// <summary>
	/// The point callbacks carry no value; read the balance through GetTotalPoint afterwards.
	/// </summary>
	protected event Action _onLoadPoint;
	public Action onLoadPoint
	{
		get { return _onLoadPoint; }
		set { _onLoadPoint = value; }
	}

	protected event Action _onFailToLoadPoint;
	public Action onFailToLoadPoint
	{
		get { return _onFailToLoadPoint; }
		set { _onFailToLoadPoint = value; }
	}

	protected event Action _onSpendPoint;
	public Action onSpendPoint
	{
		get { return _onSpendPoint; }
		set { _onSpendPoint = value; }
	}

	protected event Action _onFailToSpendPoint;
	public Action onFailToSpendPoint
	{
		get { return _onFailToSpendPoint; }
		set { _onFailToSpendPoint = value; }
	}
	#endregion
}
