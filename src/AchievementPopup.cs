/*
 * Lists the player's achievements in a scrollable popup and keeps that list in step with
 * AchievementDocs. Show instantiates the prefab. Start then sets the localized labels, builds one
 * cell per AchievementData and subscribes to the achievement-update event. When the network check
 * passes, Start either begins a Google Play sign-in (if not yet connected) or asks AchievementDocs
 * to update. Each update event rebuilds the whole list through Initialize, and OnDestroy removes
 * both handlers that Start added.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIPanel))]
public class AchievementPopup : BasePopup 
{
	public GameObject cellPrefab = null;
	// google play object
	public GameObject googlePlayObject = null;
	
	public UILabel popupTitleLabel = null;
	public UILabel closeButtonLabel = null;
	
	public UIScrollView scrollView = null;
	public UIGrid grid = null;
	
	// Use this for initialization
	void Start () 
	{
		popupTitleLabel.text = TextDocs.content("ACHIEVEMENT_TITLE_TEXT");
		closeButtonLabel.text = TextDocs.content("MENU_LANGUAGE_CLOSE_BUTTON");
		
		// The Google Play button object stays inactive while the cells are built and is switched
		// back on only after Initialize returns.
		NGUITools.SetActive(googlePlayObject,false);
		
		Initialize ();
		
		NGUITools.SetActive(googlePlayObject,true);
		
		// These subscriptions are paired with the removals in OnDestroy; adding a handler here
		// without removing it there would leave a static event pointing at a destroyed popup.
		UserManager.OnGPConnectionResult += OnGPConnectionResult;
		AchievementDocs.OnUpdateAchievement += OnUpdateAchievement;
		if(InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.NetVerified)
		{
			// 웹 연결에 문제가 없으면 연결 => 구글 로그인 성공시 연결 완료 핸들러 호출
			if(GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
			{
				if(InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.NetVerified)
				{
					PlayerPrefs.SetInt("TryFirstGPLogin",1);
					SA_Singleton<GooglePlayConnection>.Instance.Connect();			
				}
			}
			// 이미 구글 로그인 되어있는 상태면 업적을 업데이트(초기화 포함) 한다.
			else 
			{
				Singleton<AchievementDocs>.instance.UpdateAchievement();
			}
		}
	}
	
	void OnDestroy()
	{
		UserManager.OnGPConnectionResult -= OnGPConnectionResult;
		AchievementDocs.OnUpdateAchievement -= OnUpdateAchievement;
	}
	
	private void OnGPConnectionResult(bool isSuccess)
	{
	}
	
	private void OnUpdateAchievement()
	{
		Initialize ();
	}
	
	private void Initialize () 
	{	
		// Existing cells are destroyed first, so repeated calls (in Start, then on every update
		// event) replace the list instead of appending to it; repositionNow makes the grid lay out
		// the new cells.
		CommonUtil.DestroyChildren(grid.transform);
		
		List<AchievementData> acList = Singleton<AchievementDocs>.instance.acDataList;
		
		GameObject go = null;
		for(int i = 0; i < acList.Count; i++)
		{
			AchievementData data = acList[i];
			
			go = NGUITools.AddChild(grid.gameObject, cellPrefab);
			AchievementCell cell = go.GetComponent<AchievementCell>();
			cell.SetAchievement(data);
		}
		
		grid.repositionNow = true;
	}
	
	public static AchievementPopup Show(GameObject parent, GameObject prefab)
	{
		SoundManager.PlayShowPopupSound();
		
		GameObject go = NGUITools.AddChild(parent, prefab);
		
		AchievementPopup popup = go.GetComponent<AchievementPopup>();
		return popup;
	}
	
	public void OnClickGooglePlay()
	{
		SoundManager.PlayButtonClickSound();
		
		SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
	}
	
	public void OnClickClose()
	{
		SoundManager.PlayButtonClickSound();
		
		Hide ();
	}
}
