using UnityEngine;

/// <summary>
/// Shows the letters being spelled while a drag lasts.
/// </summary>
public class FindWordInputBox : MonoBehaviour
{
	public GameObject boxObject;
	public UILabel inputLabel;

	public void SetInputLabel(string text)
	{
		inputLabel.text = text;
	}

	public void SetLanguage(GameConfig.SupportLanguage selectLanguage, bool isCombine)
	{
		// Composed Hangul syllables are wider than single letters, so they take a smaller font.
		inputLabel.fontSize = (selectLanguage == GameConfig.SupportLanguage.Korean && isCombine) ? 48 : 60;
	}

	public void ShowInputBox()
	{
		NGUITools.SetActive(boxObject, true);
	}

	public void HideInputBox()
	{
		NGUITools.SetActive(boxObject, false);
	}
}
