/*
 * Shows the signed-in player's own Facebook picture on the stage map and forwards taps to
 * StageController with the stage index given in SetProfile.
 */
using UnityEngine;

public class MyProfileMiniIcon : MonoBehaviour 
{
	public UITexture myProfileTexture = null;
	public UISprite frameSprite = null;
	public UISprite bgSprite = null;
	
	private StageController _stageController = null;
	private int _allStageIndex = 0;
	
	public void SetProfile(StageController stageController, int allStageIndex)
	{
		_stageController = stageController;
		_allStageIndex = allStageIndex;
		
		string myUserId = SA_Singleton<SPFacebook>.Instance.UserId;
		// The user id is read from SPFacebook at call time; a null or empty id leaves the texture
		// unchanged.
		if(myUserId != null && myUserId.CompareTo(string.Empty) != 0)
		{
			Singleton<ImageLoader>.instance.AddProfileImageFromURL(myProfileTexture, "https://graph.facebook.com/" +  myUserId + "/picture?type=" + FB_ProfileImageSize.square.ToString(), "stage_profile_mini_photo");
		}
	}
	
	public void OnClickProfile()
	{
		SoundManager.PlayButtonClickSound();
		
		if(_stageController != null)
		{
			_stageController.ShowFriendsProfile(_allStageIndex);
		}
	}
}
