/*
 * Runs the game scene: it checks that the user is ready, hands its popup panels to PopupManager
 * and starts play, and it handles Escape and app pause. Pausing and resuming share Time.timeScale
 * and the BGM pause state. A flag set from outside lets one trip to the background skip the pause
 * popup.
 */
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
	public FindWord findWord;

	public GameObject behindScrollPopupPanel;
	public GameObject popupPanel;
	public GameObject frontScrollPopupPanel;
	public GameObject commonPopupPanel;

	public LoadingPopup loadingPopup;
	public GameObject pausePopupObject;

	public bool exceptionPause
	{
		get { return _exceptionPause; }
		set { _exceptionPause = value; }
	}
	private bool _exceptionPause = false;

	private void Start()
	{
		Singleton<IGAWorksManager>.instance.FirstTimeExperience("Enter_GameScene");

		//게임을 시작할 준비가 되었는지 체크 필요
		if (Singleton<UserManager>.instance.isPrepare == false)
		{
			// Without a prepared user the scene goes back to scene 0 and play never starts.
			SceneFadeInOut.LoadLevel(0);
		}
		else
		{
			// PopupManager receives its panels before LetsPlay, so any popup shown during play can
			// use them.
			Singleton<PopupManager>.instance.behindScrollPopupPanel = behindScrollPopupPanel;
			Singleton<PopupManager>.instance.popupPanel = popupPanel;
			Singleton<PopupManager>.instance.frontScrollPopupPanel = frontScrollPopupPanel;
			Singleton<PopupManager>.instance.commonPopupPanel = commonPopupPanel;

			findWord.LetsPlay();
		}
	}

	private void Update()
	{
		if((Input.GetKeyDown(KeyCode.Escape) == true) && (loadingPopup.IsShow() == false))
		{
			// Escape on an open pause popup resumes the same way OnClickPausePopup does, without
			// the click sound.
			if (NGUITools.GetActive(pausePopupObject) == true)
			{
				Singleton<SoundManager>.instance.UnPauseBGM();
				
				Time.timeScale = 1.0f;
				
				NGUITools.SetActive(pausePopupObject, false);
			}
			else
			{
				// An open popup gets Escape first; the exit prompt appears only when BackProcess
				// returns false.
				if (Singleton<PopupManager>.instance.BackProcess() == false)
				{
					Singleton<PopupManager>.instance.ShowSmallYesNo
						(
							TextDocs.content("POPUP_PLAYEXIT_TITLE"), 
							TextDocs.content("POPUP_PLAYEXIT_TEXT"), 
							()=>
							{
								SceneFadeInOut.LoadLevel(1);
							},
							null,
							null);
				}
			}
		}
	}
	
	private void OnApplicationPause(bool pauseStatus)
	{
		//배경을 나간 경우
		if (pauseStatus == true)
		{
			if (_exceptionPause == false)
			{
				//노래 멈추기
				Singleton<SoundManager>.instance.PauseBGM();
				
				//시간 멈추기
				Time.timeScale = 0;
				
				NGUITools.SetActive(pausePopupObject, true);
			}
		}
		else
		{
			//배경으로 다시 돌아온 경우
			
			//예외에 대해 복귀 시, 예외 체크 플래그 false
			if (_exceptionPause == true)
			{
				// Coming back does not resume time; after a normal pause the popup stays up until
				// it is dismissed.
				_exceptionPause = false;
			}
		}
	}
	
	public void OnClickPausePopup()
	{
		SoundManager.PlayButtonClickSound();

		//노래 켜기
		Singleton<SoundManager>.instance.UnPauseBGM();
		
		//시간 돌리기
		Time.timeScale = 1.0f;
		
		NGUITools.SetActive(pausePopupObject, false);
	}

	public void ShowLoadingPopup()
	{
		loadingPopup.Show();
	}

	public void HideLoadingPopup()
	{
		loadingPopup.Hide();
	}
}
