/*
 * Language selection popup: Show creates it with a localized title and close text, and Start ticks
 * the cell whose language matches the user's current choice. Picking a different language asks for
 * confirmation before switching and reloading.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class LanguagePopup : BasePopup 
{
	public UILabel popupTitleLabel = null;
	public UILabel closeButtonLabel = null;
	
	public LanguageCell[] languageCellArray = null;
	public GameObject hindiCellObject = null;
	public UITable table = null;
	
	// Use this for initialization
	void Start ()
	{
		ChangeLanguageCell();
	}
	
	public static LanguagePopup Show(GameObject parent, GameObject prefab)
	{
		SoundManager.PlayShowPopupSound();
		
		GameObject go = NGUITools.AddChild(parent, prefab);
		
		LanguagePopup popup = go.GetComponent<LanguagePopup>();
		popup.popupTitleLabel.text = TextDocs.content("MENU_LANGUAGE_TITLE_TEXT");
		popup.closeButtonLabel.text = TextDocs.content("MENU_LANGUAGE_CLOSE_BUTTON");
		
		return popup;
	}
	
	private void ChangeLanguageCell()
	{
		GameConfig.SupportLanguage selectLanguage = Singleton<UserManager>.instance.selectLanguage;
		
		// The loop counts from 1 and reads index i - 1, so every cell is visited; all cells except
		// the matching one have their check mark hidden.
		for(int i = 1; i <= languageCellArray.Length; i++)
		{
			LanguageCell languageCell = languageCellArray[i - 1];
			
			if(languageCell.supportLanguage == selectLanguage)
			{
				languageCell.SetActiveLanguage(true);
			}
			else
			{
				languageCell.SetActiveLanguage(false);
			}
		}
	}
	
	public void OnClickLanguage(LanguageCell languageCell)
	{
		SoundManager.PlayButtonClickSound();
		
		// Tapping the language already selected does nothing; on Yes, the language is changed
		// first and scene 0 is loaded afterwards, in that order.
		if(Singleton<UserManager>.instance.selectLanguage != languageCell.supportLanguage)
		{
			Singleton<PopupManager>.instance.ShowSmallYesNo(TextDocs.content("POPUP_LANGUAGE_TITLE"), TextDocs.content("POPUP_LANGUAGE_TEXT")
			    , delegate() {
				Singleton<UserManager>.instance.ChangeLanguage(languageCell.supportLanguage);
					
				SceneFadeInOut.LoadLevel(0);
			}, null, null);
		}
	}
	
	public void OnClickClose()
	{
		SoundManager.PlayButtonClickSound();
		
		Hide ();
	}
}
