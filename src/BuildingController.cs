using UnityEngine;

/// <summary>
/// On the camera: one building's inside.
/// </summary>
public class BuildingController : MonoBehaviour
{
	public bool returnable
	{
		get { throw new System.NotImplementedException("issue 7"); }
	}

	public void Enter() { throw new System.NotImplementedException("issue 7"); }
	public void Leave() { throw new System.NotImplementedException("issue 7"); }
	public void HideUI() { throw new System.NotImplementedException("issue 7"); }
	public void UpdateMoney() { throw new System.NotImplementedException("issue 7"); }
	public void ReleaseSelf() { throw new System.NotImplementedException("issue 7"); }
}
