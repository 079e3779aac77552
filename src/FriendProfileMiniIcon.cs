/*
 * Small per-stage avatar that shows either a friend's Facebook profile picture or a generic
 * sprite, and forwards taps to StageController with the stage it was set up for.
 */
using UnityEngine;

public class FriendProfileMiniIcon : MonoBehaviour 
{
	public UITexture friendProfileTexture = null;
	public UISprite frameSprite = null;
	public UISprite otherSprite = null;
	public UISprite bgSprite = null;
	
	private StageController _stageController = null;
	private int _allStageIndex = 0;
	
	public void SetProfile(StageController stageController, int allStageIndex, string userId, int addedDepth, bool isOther)
	{
		_stageController = stageController;
		_allStageIndex = allStageIndex;
		
		// Depth is added, not assigned, so each SetProfile call raises all four widgets by
		// addedDepth again.
		friendProfileTexture.depth += addedDepth;
		frameSprite.depth += addedDepth;
		otherSprite.depth += addedDepth;
		bgSprite.depth += addedDepth;
		
		// When isOther is set, the picture is hidden and no image is requested, whatever userId
		// holds.
		if(isOther)
		{
			NGUITools.SetActive(friendProfileTexture.gameObject, false);
			NGUITools.SetActive(otherSprite.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(friendProfileTexture.gameObject, true);
			NGUITools.SetActive(otherSprite.gameObject, false);
			
			if(userId != null && userId.CompareTo(string.Empty) != 0)
			{
				Singleton<ImageLoader>.instance.AddProfileImageFromURL(friendProfileTexture, "https://graph.facebook.com/" +  userId + "/picture?type=" + FB_ProfileImageSize.square.ToString(), "stage_profile_mini_photo");
			}
		}
	}
	
	public void OnClickProfile()
	{
		SoundManager.PlayButtonClickSound();
		
		// Taps do nothing until SetProfile has supplied a controller.
		if(_stageController != null)
		{
			_stageController.ShowFriendsProfile(_allStageIndex);
		}
	}
}
