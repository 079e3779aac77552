/*
 * Builds the level-complete popup from a prefab, fills in its texts and score, and handles
 * continue and Facebook share. Show is the entry point; continuing loads scene 1 after an
 * all-clear, or otherwise asks FindWord to check for an ad. Sharing sets the GameManager pause
 * exception and starts a feed post. The static posting-complete event later grants the share
 * reward and disables the button.
 */
using UnityEngine;

public class SingleCompleteLevelPopup : BasePopup
{
	public UILabel popupTitleLabel;
	public UILabel scoreTitleLabel;
	public UILabel scoreLabel;
	public UIButton shareButton;
	public UILabel shareButtonLabel;
	public UILabel continueButtonLabel;

	private FindWord _findWord;
	private int _allScore;
	private bool _allClear;

	private bool _isSharing = false;

	private void Start()
	{
		SPFacebook.OnPostingCompleteAction += OnPost;
	}

	private void OnDestroy()
	{
		// The posting event is static, so removing the handler on destroy keeps it from calling a
		// destroyed popup.
		SPFacebook.OnPostingCompleteAction -= OnPost;
	}
	
	public static SingleCompleteLevelPopup Show(GameObject parent, GameObject prefab, FindWord findWord, int allScore, string curLevelName, bool isAlreadyClearLevel, bool allClear)
	{
		Singleton<SoundManager>.instance.PlaySFX("AREA_CLEAR");

		SingleCompleteLevelPopup popup = NGUITools.AddChild(parent, prefab).GetComponent<SingleCompleteLevelPopup>();
		popup._findWord = findWord;
		popup._allScore = allScore;
		popup._allClear = allClear;

		//올 클리어 팝업일 경우
		if (allClear == true)
		{
			popup.popupTitleLabel.text = TextDocs.content("GAME_COMPLETE_TITLE_TEXT");
		}
		else
		{
			popup.popupTitleLabel.text = TextDocs.content("GAME_ALLCALER_TITLE_TEXT");
		}

		popup.scoreTitleLabel.text = TextDocs.content("GAME_ALLCALER_SCORE_TEXT");
		popup.scoreLabel.text = string.Format("{0}", allScore);
		// The share label puts the UserManager hint count into a format placeholder.
		popup.shareButtonLabel.text = string.Format(TextDocs.content("GAME_ALLCALER_SHARE_BUTTON"), Singleton<UserManager>.instance.completeLevelSharePostHintCount);

		if (isAlreadyClearLevel == true)
		{
			// Sharing is offered only when the level was not cleared before.
			popup.shareButton.isEnabled = false;
		}
		else
		{
			popup.shareButton.isEnabled = true;
		}

		if (allClear == true)
		{
			popup.continueButtonLabel.text = TextDocs.content("GAME_COMPLETE_BUTTON");
		}
		else
		{
			popup.continueButtonLabel.text = TextDocs.content("GAME_ALLCALER_CONTINUE_BOUTTON");
		}	
		
		// Cancelling takes the same route as the continue button, but without the click sound or
		// the Hide call.
		popup.OnCancel = new CancelDelegate(()=>{
			//올 클리어 팝업일 경우 홈으로 이동
			if (allClear == true)
			{
				SceneFadeInOut.LoadLevel(1);
			}
			else
			{
				popup._findWord.CheckShowAd();
			}
		});

		return popup;
	}

	private void OnPost(FB_PostResult res)
	{
		//퍼블리싱이 되었을 때의 처리
		if (_isSharing  == true)
		{
			_isSharing = false;

			if (res.IsSucceeded || res.IsPosted)
			{
				//성공했을 경우 포인트 제공
				Singleton<UserManager>.instance.CompleteLevelSharePost();

				shareButton.isEnabled = false;
			}
		}
	}

	#region Unity Interface
	public void OnClickShare()
	{
		SoundManager.PlayButtonClickSound();
		
		//네트워크 진단
		if (InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.NetVerified)
		{
			// If the share takes the app to the background, this flag stops GameManager from
			// showing its pause popup that once, and it is cleared on return.
			Singleton<GameManager>.instance.exceptionPause = true;
			_isSharing = true;

			SA_Singleton<SPFacebook>.Instance.FeedShare(string.Empty, 
			                                            "http://share.example/game", 
			                                            TextDocs.content("FACEBOOK_LINKNAME"),
			                                            TextDocs.content("FACEBOOK_LINKLOCATION"),
			                                            TextDocs.content("FACEBOOK_LINKDESCRIPTION"),
			                                            "https://cdn.example/share/main.jpg",
			                                            string.Empty, string.Empty, string.Empty);
		}
		else
		{
			Singleton<PopupManager>.instance.ShowPurchaseOK(TextDocs.content("NETWORK_CONNECT_TITLE"),
			                                                TextDocs.content("NETWORK_CONNECT_TEXT"),
			                                                null,
			                                                null);
		}
	}

	public void OnClickContinue()
	{
		SoundManager.PlayButtonClickSound();
		
		//올 클리어 팝업일 경우 홈으로 이동
		if (_allClear == true)
		{
			SceneFadeInOut.LoadLevel(1);
		}
		else
		{
			_findWord.CheckShowAd();
		}

		Hide();
	}
	#endregion
}
