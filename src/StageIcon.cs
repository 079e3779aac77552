using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A stage on the map: its state, its number, my picture when it is my current stage and my
/// friends' when it is theirs. A tap plays the stage when it is open.
/// </summary>
public class StageIcon : MonoBehaviour
{
	public UISprite stageSprite;
	public UILabel stageLabel;
	public MyProfileMiniIcon myProfileMiniIcon;
	public FriendProfileMiniIcon friendProfileMiniIcon;
	public UIGrid friendBigIconGrid;
	public GameObject friendProfileBigIconPrefab;

	private StageController _stageController;
	private int _levelIndex;
	private int _stageIndex;
	private int _allStageIndex;
	private List<string> _friendIdList = new List<string>();

	public void Initialize(StageController stageController, int levelIndex, int stageIndex, int allStageIndex, GameConfig.StageState state, int posX)
	{
		_stageController = stageController;
		_levelIndex = levelIndex;
		_stageIndex = stageIndex;
		_allStageIndex = allStageIndex;

		// Friends' pictures sit on the side of the icon that faces the middle of the map.
		Vector3 friendPos = friendProfileMiniIcon.transform.localPosition;
		friendProfileMiniIcon.transform.localPosition = new Vector3(posX > 0 ? -friendPos.x : friendPos.x, friendPos.y, 0);

		ChangeState(state);
	}

	public void ChangeState(GameConfig.StageState state)
	{
		stageSprite.spriteName = "Stage_" + state;
		stageLabel.text = string.Format("{0}", _allStageIndex);
	}

	public void SetMyScoreInfo()
	{
		NGUITools.SetActive(myProfileMiniIcon.gameObject, true);
		myProfileMiniIcon.SetProfile(_stageController, _allStageIndex);
	}

	/// <summary>
	/// One picture stands for all the friends here: the friend's own, or a placeholder for several.
	/// </summary>
	public void LoadFriendScoreInfo(List<string> friendIdList)
	{
		_friendIdList = friendIdList;
		NGUITools.SetActive(friendProfileMiniIcon.gameObject, true);
		friendProfileMiniIcon.SetProfile(_stageController, _allStageIndex, friendIdList[0], 1, friendIdList.Count > 1);
	}

	public void ClearFriendScoreInfo()
	{
		_friendIdList = new List<string>();
		NGUITools.SetActive(myProfileMiniIcon.gameObject, false);
		NGUITools.SetActive(friendProfileMiniIcon.gameObject, false);
	}

	/// <summary>
	/// Opens a big picture for each friend here; false when there is no friend to show.
	/// </summary>
	public bool ShowFriendsProfile()
	{
		if (_friendIdList.Count == 0)
		{
			return false;
		}
		NGUITools.SetActive(friendBigIconGrid.gameObject, true);
		for (int i = 0; i < _friendIdList.Count; i++)
		{
			NGUITools.AddChild(friendBigIconGrid.gameObject, friendProfileBigIconPrefab).GetComponent<FriendProfileBigIcon>().SetProfile(_friendIdList[i]);
		}
		friendBigIconGrid.repositionNow = true;
		return true;
	}

	public void HideFriendsProfile()
	{
		CommonUtil.DestroyChildren(friendBigIconGrid.transform);
		NGUITools.SetActive(friendBigIconGrid.gameObject, false);
	}

	public void OnClickStage()
	{
		SingleManager singleManager = Singleton<SingleManager>.instance;
		SingleLevelData levelData;
		SingleStageData stageData;
		if (singleManager.singleData.levelDic.TryGetValue(_levelIndex, out levelData) &&
			levelData.stageDic.TryGetValue(_stageIndex, out stageData) && stageData.opened)
		{
			SoundManager.PlayButtonClickSound();
			singleManager.selectLevelIndex = _levelIndex;
			singleManager.selectStageIndex = _stageIndex;
			singleManager.selectAllStageIndex = _allStageIndex;
			SceneFadeInOut.LoadLevel((int)GameConfig.Scene.GameScene);
		}
	}
}
