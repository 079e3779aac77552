using UnityEngine;

public class BasePopup : MonoBehaviour
{
	public delegate void CancelDelegate();

	/// <summary>
	/// The back key closes the popup, after OnCancel, only when this is set.
	/// </summary>
	public bool cancelable = true;
	public CancelDelegate OnCancel;

	public void Hide()
	{
		Singleton<PopupManager>.instance.Hide(this);
	}
}
