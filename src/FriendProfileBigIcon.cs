/*
 * Loads a friend's square Facebook profile picture into a texture by user id, doing nothing when
 * the id is null or empty.
 */
using UnityEngine;

public class FriendProfileBigIcon : MonoBehaviour 
{
	public UITexture friendProfileTexture = null;
	
	public void SetProfile(string userId)
	{
		if(userId != null && userId.CompareTo(string.Empty) != 0)
		{
			Singleton<ImageLoader>.instance.AddProfileImageFromURL(friendProfileTexture, "https://graph.facebook.com/" +  userId + "/picture?type=" + FB_ProfileImageSize.square.ToString(), "stage_profile_big_photo");
		}
	}
}
