using UnityEngine;

/// <summary>
/// Stage scene controller: wires popup panels into PopupManager, builds the map, handles Escape and
/// shows the opening movie until it has been skipped once.
/// </summary>
public class StageManager : Singleton<StageManager>
{
	public StageController stageController;

	public GameObject behindScrollPopupPanel;
	public GameObject popupPanel;
	public GameObject frontScrollPopupPanel;
	public GameObject commonPopupPanel;

	public LoadingPopup loadingPopup;
	public GameObject movieObject;

	private void Start()
	{
		if (Singleton<UserManager>.instance.isPrepare == false)
		{
			SceneFadeInOut.LoadLevel(0);
		}
		else
		{
			Singleton<PopupManager>.instance.behindScrollPopupPanel = behindScrollPopupPanel;
			Singleton<PopupManager>.instance.popupPanel = popupPanel;
			Singleton<PopupManager>.instance.frontScrollPopupPanel = frontScrollPopupPanel;
			Singleton<PopupManager>.instance.commonPopupPanel = commonPopupPanel;

			NGUITools.SetActive(movieObject, PlayerPrefs.GetInt("SkipMovie", 0) == 0);

			stageController.Initialize();
		}
	}

	private void Update()
	{
		// Escape is ignored while the map is being built.
		if ((Input.GetKeyDown(KeyCode.Escape) == true) && (loadingPopup.IsShow() == false))
		{
			if (Singleton<PopupManager>.instance.BackProcess() == false)
			{
				Singleton<PopupManager>.instance.ShowExitPopup();
			}
		}
	}

	public void ShowLoadingPopup()
	{
		loadingPopup.Show();
	}

	public void HideLoadingPopup()
	{
		loadingPopup.Hide();
	}

	public void CloseMovie()
	{
		PlayerPrefs.SetInt("SkipMovie", 1);
		NGUITools.SetActive(movieObject, false);
	}

	public void OnClickLanguage()
	{
		SoundManager.PlayButtonClickSound();
		Singleton<PopupManager>.instance.ShowLanguagePopup();
	}

	public void OnClickAchievement()
	{
		SoundManager.PlayButtonClickSound();
		Singleton<PopupManager>.instance.ShowAchievementPopup();
	}
}
