using UnityEngine;

public class LanguageCell : MonoBehaviour 
{
	public GameConfig.SupportLanguage supportLanguage;
	public GameObject checkObject = null;
	public UILabel languageLabel = null;
	
	// Use this for initialization
	void Start () 
	{
		if(supportLanguage == GameConfig.SupportLanguage.Arabic)
		{
			// Fix the language if its arabic, fix the tashkeel too
			languageLabel.text = ArabicSupport.ArabicFixer.Fix(languageLabel.text, true, false);
		}
	}
	
	public void SetActiveLanguage(bool isActive)
	{
		NGUITools.SetActive(checkObject, isActive);
	}
}
