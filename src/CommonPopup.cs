/*
 * Instantiates a popup prefab under a parent, fills its title and text, and stores the callbacks
 * for the button handlers and the inherited cancel path. Show plays the popup sound first.
 */
using UnityEngine;

/// <summary>
/// A title, a text and OK or Yes and No buttons; each button runs its delegate, then hides the popup.
/// </summary>
public class CommonPopup : BasePopup
{
	public delegate void OKDelegate();
	public delegate void YesDelegate();
	public delegate void NoDelegate();

	public UILabel titleLabel;
	public UILabel textLabel;

	public OKDelegate OnOK;
	public YesDelegate OnYes;
	public NoDelegate OnNo;

	public static CommonPopup Show(GameObject parent, GameObject prefab, string title, string text, OKDelegate onOK, YesDelegate onYes, NoDelegate onNo, CancelDelegate onCancel)
	{
		SoundManager.PlayShowPopupSound();

		// GetComponent also finds subclasses such as ExitPopup, so every prefab built on
		// CommonPopup works here.
		CommonPopup popup = NGUITools.AddChild(parent, prefab).GetComponent<CommonPopup>();
		popup.titleLabel.text = title;
		popup.textLabel.text = text;
		popup.OnOK = onOK;
		popup.OnYes = onYes;
		popup.OnNo = onNo;
		popup.OnCancel = onCancel;
		return popup;
	}

	public void OnClickOK()
	{
		SoundManager.PlayButtonClickSound();
		if (OnOK != null)
		{
			OnOK();
		}
		// The popup hides even when no delegate is set.
		Hide();
	}

	public void OnClickYes()
	{
		SoundManager.PlayButtonClickSound();
		if (OnYes != null)
		{
			OnYes();
		}
		Hide();
	}

	public void OnClickNo()
	{
		SoundManager.PlayButtonClickSound();
		if (OnNo != null)
		{
			OnNo();
		}
		Hide();
	}
}
