using UnityEngine;

/// <summary>
/// A popup with Yes and No buttons that answer through TownSceneController.PopupButtonDo.
/// </summary>
public class PopupDialog : Dialog
{
	public PopupDialog(Rect rect, PopupDialogType type, Transform parent)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void SetTownSceneController(TownSceneController controller)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void SetActivate(bool active, bool animation)
	{
		throw new System.NotImplementedException("issue 3");
	}

	public void BackKeyDown()
	{
		throw new System.NotImplementedException("issue 3");
	}
}
