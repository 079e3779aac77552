/*
 * Builds and scrolls the stage map in windows of up to ten level boards. Initialize, or a scroll
 * past either end, calls MakeLevel, which replaces the table's children with the window's level
 * prefabs and asks for a reposition. OnReposition then places a StageIcon on every stage point,
 * records each stage's height, scrolls to the current stage and starts the CheckScrollView polling
 * coroutine. While polling, level roots are switched on or off as they enter or leave a band
 * around the visible area, with friend scores shown or cleared to match.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UIScrollView))]
public class StageController : MonoBehaviour
{
	public UIScrollView scrollView = null;
	public UITable table = null;
	public GameObject[] levelPrefabArray = null;
	public GameObject showFriendDarkBgObject = null;
	
	/// <summary>
	/// The built window covers level prefab indices from _startLevelIndex up to, but not including,
	/// _endLevelIndex.
	/// </summary>
	private int _startLevelIndex = 0;
	private int _endLevelIndex = 10;
	
	/// <summary>
	/// These four lists are parallel and indexed by position within the window, not by absolute
	/// level.
	/// </summary>
	private List<GameObject> levelObjectList = new List<GameObject>();
	private List<LevelBoard> levelBoardList = new List<LevelBoard>();
	private List<UIWidget> levelWidgetList = new List<UIWidget>();
	private List<GameObject> levelRootObjectList = new List<GameObject>();
	
	private List<int> _activeLevelList = new List<int>();
	/// <summary>
	/// Keyed by window position; x is the board's accumulated start offset and y is its height.
	/// </summary>
	private Dictionary<int, Vector2> _levelSizeDic = new Dictionary<int, Vector2>();
	/// <summary>
	/// _stageIconDic and _stagePosDic are keyed by all-stage index and rebuilt on every reposition;
	/// _friendStageIconDic holds only the icons currently showing score info, so they can be
	/// cleared later.
	/// </summary>
	private Dictionary<int, StageIcon> _stageIconDic = new Dictionary<int, StageIcon>();
	private Dictionary<int, float> _stagePosDic = new Dictionary<int, float>();
	private Dictionary<int, StageIcon> _friendStageIconDic = new Dictionary<int, StageIcon>();
	
	private float _scrollBottom = 0f;
	private float _scrollTop = 0f;
	
	/// <summary>
	/// Set by MakeLevel; OnReposition does nothing until it is true.
	/// </summary>
	private bool _initialize = false;
	private float _scrollSize = 0f;
	private float _clipOffset = 0f;
	private float _clipSize = 0f;
	private float _clipHalfSize = 0f;
	
	private int _preStageIndex = 496;
	private int _currentStageIndex = 496;
	
	private StageIcon _showFriendStageIcon = null;
	
	private List<int> _removeScoreStageAllIndexList = new List<int>();
	
	void Start()
	{
		// OnReposition runs whenever the table finishes a layout, which is how stage icons get
		// built after MakeLevel.
		table.onReposition = OnReposition;
		UserManager.OnAppScoresRequestComplete += OnAppScoresRequestComplete;
	}
	
	void OnDestroy()
	{
		UserManager.OnAppScoresRequestComplete -= OnAppScoresRequestComplete;
	}
	
	/// <summary>
	/// 스테이지 생성
	/// </summary>
	public void Initialize()
	{
		int clearAllStage = Singleton<UserManager>.instance.clearAllStageIndex;
		int lastStageAllIndex = Singleton<StageDocs>.instance.lastStageAllIndex;
		
		// The current stage is the one after the last cleared stage, capped at the last stage; for
		// example, with 41 cleared it is 42.
		_currentStageIndex = clearAllStage + 1;
		if(_currentStageIndex > lastStageAllIndex)
		{
			_currentStageIndex = lastStageAllIndex;
		}
		int currentLevelIndex = Singleton<StageDocs>.instance.GetLevelIndex(_currentStageIndex);
		
		MakeLevel(currentLevelIndex, true, false);
	}
	
	private void MakeLevel(int currentLevelIndex, bool isInitiailze, bool isDown)
	{
		// The loading popup shown here is hidden at the end of OnReposition.
		Singleton<StageManager>.instance.ShowLoadingPopup();
		
		ClearFriendScoreInfos();
		
		CommonUtil.DestroyChildren(table.transform);
		
		int lastLevelIndex = Singleton<StageDocs>.instance.lastLevelIndex;
		// Levels are grouped in tens: level index 23 gives ceil(2.3) = 3 and a window of 20 to 30
		// (capped at lastLevelIndex), while 20 gives ceil(2.0) = 2 and a window of 10 to 20. Any
		// index up to 10 takes the else branch.
		if(currentLevelIndex > 10)
		{
			int level = Mathf.CeilToInt(currentLevelIndex / 10f);
			_startLevelIndex = (level - 1) * 10;
			_endLevelIndex = _startLevelIndex + 10;
			
			if(_endLevelIndex > lastLevelIndex)
			{
				_endLevelIndex = lastLevelIndex;
			}
			// Only rebuilds triggered by scrolling move the current stage. With a window of 10 to
			// 20, isDown gives 19 * 20 + 15 = 395; otherwise the result is 9 * 20 + 16 = 196.
			if(!isInitiailze)
			{
				if(isDown)
				{
					_currentStageIndex = (_endLevelIndex - 1) * 20 + 15;
				}
				else
				{
					_currentStageIndex = (_startLevelIndex - 1) * 20 + 15 + 1;
				}
			}
		}
		else
		{
			_startLevelIndex = 0;
			_endLevelIndex = 10;
			
			if(!isInitiailze)
			{
				if(isDown)
				{
					_currentStageIndex = (_endLevelIndex - 1) * 20 + 15;
				}
				else
				{
					_currentStageIndex = (_startLevelIndex - 1) * 20 + 15 + 1;
				}
			}
		}
		
		int startStageIndex = Singleton<StageDocs>.instance.GetStartStageIndex(_startLevelIndex + 1);
		
		levelObjectList.Clear();
		levelBoardList.Clear();
		levelWidgetList.Clear();
		levelRootObjectList.Clear();
		
		GameObject go = null;
		UIWidget levelWidget = null;
		GameObject levelRoot = null;
		LevelBoard levelBoard = null;
		
		for(int i = _startLevelIndex; i < _endLevelIndex; i++)
		{
			go = NGUITools.AddChild(table.gameObject, levelPrefabArray[i]);
			
			levelBoard = go.GetComponent<LevelBoard>();
			levelWidget = levelBoard.levelWidget;
			levelRoot = levelBoard.levelRoot;

			levelObjectList.Add(go);
			levelBoardList.Add(levelBoard);
			levelWidgetList.Add(levelWidget);
			levelRootObjectList.Add(levelRoot);
		}
		
		_activeLevelList.Clear();
		// With more than two boards, only the first two roots are switched on here; the rest keep
		// their instantiated state until CalcLevelIndex turns them on.
		if(levelRootObjectList.Count > 2)
		{
			NGUITools.SetActive(levelRootObjectList[0], true);
			NGUITools.SetActive(levelRootObjectList[1], true);
			
			_activeLevelList.Add(0);
			_activeLevelList.Add(1);
		}
		else
		{
			for(int i = 0; i < levelRootObjectList.Count; i++)
			{
				NGUITools.SetActive(levelRootObjectList[i], true);
				
				_activeLevelList.Add(i);
			}
		}
		
		float levelWidgetPosY = 0f;
		_levelSizeDic.Clear();
		for(int i = 0; i < levelWidgetList.Count; i++)
		{
			// For example, heights 1000 and 1200 give entries (0, 1000) and (1000, 1200) and a
			// scroll size of 2200.
			_levelSizeDic.Add(i, new Vector2(levelWidgetPosY, levelWidgetList[i].localSize.y));
			levelWidgetPosY = levelWidgetPosY + levelWidgetList[i].localSize.y;
		}
		_scrollSize = levelWidgetPosY;
		
		_initialize = true;
		table.repositionNow = true;
	}
	
	public void ShowFriendsProfile(int stageAllIndex)
	{
		// Only one friend profile can be open at a time, and only for a stage that has an icon in
		// the current window.
		if(_showFriendStageIcon == null && _stageIconDic.ContainsKey(stageAllIndex))
		{
			_showFriendStageIcon = _stageIconDic[stageAllIndex];
			// If the icon reports that it has nothing to show, the field is cleared so another
			// stage can be opened.
			bool show = _showFriendStageIcon.ShowFriendsProfile();
			if(show)
			{
				Vector4 clipRegion = scrollView.panel.finalClipRegion;
				
				float posY = clipRegion.y - _clipOffset;
				
				showFriendDarkBgObject.transform.localPosition = new Vector3(0, posY + 1180, 0);
				NGUITools.SetActive(showFriendDarkBgObject, true);
			}
			else
			{
				_showFriendStageIcon = null;
			}
		}
	}
	
	public void HideFriendsProfile()
	{
		if(_showFriendStageIcon != null)
		{
			_showFriendStageIcon.HideFriendsProfile();
			_showFriendStageIcon = null;
			
			NGUITools.SetActive(showFriendDarkBgObject, false);
		}
	}
	
	
	private void OnAppScoresRequestComplete(bool success)
	{
		if(success)
		{
			ShowStageFriendScore();
		}
	}
	
	
	
	public void ClearFriendScoreInfos()
	{
		Dictionary<int, StageIcon>.Enumerator iterator = _friendStageIconDic.GetEnumerator();
		while(iterator.MoveNext())
		{
			iterator.Current.Value.ClearFriendScoreInfo();
		}
		
		_friendStageIconDic.Clear();
	}
	
	private void ShowStageFriendScore()
	{
		// Every tracked icon is reset first, so each call rebuilds the score display only for the
		// active levels.
		ClearFriendScoreInfos();
		
		for(int i = 0; i < _activeLevelList.Count; i++)
		{
			ShowLevelFriendScore(_activeLevelList[i]);
		}
	}
	
	private void ShowLevelFriendScore(int levelIndex)
	{
		StageIcon stageIcon = null;
		int allStageIndex = 0;
		int lastStageAllIndex = Singleton<StageDocs>.instance.lastStageAllIndex;
		Dictionary<int, List<string>> friendScoreDic = Singleton<UserManager>.instance.friendScoreDic;
		LevelBoard levelBoard = levelBoardList[levelIndex];
		
		for(int i = 0; i < levelBoard.stageIndexList.Count; i++)
		{
			int stageAllIndex = levelBoard.stageIndexList[i];

			// 사용자의 최신 점수
			int clearAllStageIndex = Singleton<UserManager>.instance.clearAllStageIndex + 1;
			if(clearAllStageIndex > lastStageAllIndex)
			{
				clearAllStageIndex = lastStageAllIndex;
			}

			// The player's own score goes only on the next stage to play (clear index + 1, capped
			// at the last stage), and only if that stage has an icon here.
			if(stageAllIndex == clearAllStageIndex && _stageIconDic.ContainsKey(clearAllStageIndex))
			{
				stageIcon = _stageIconDic[clearAllStageIndex];
				stageIcon.SetMyScoreInfo();
				
				if(!_friendStageIconDic.ContainsKey(clearAllStageIndex))
				{
					_friendStageIconDic.Add(clearAllStageIndex, stageIcon);
				}					
			}
			
			// 친구들 점수
			if(stageAllIndex >= lastStageAllIndex)
			{
				allStageIndex = stageAllIndex;
			}
			else
			{
				allStageIndex = stageAllIndex - 1;
			}
			
			// friendScoreDic is read one index below the stage, except at or beyond the last
			// stage, where the stage's own index is used; for example, stage 40 reads key 39.
			if(friendScoreDic.ContainsKey(allStageIndex) && _stageIconDic.ContainsKey(stageAllIndex))
			{
				stageIcon = _stageIconDic[stageAllIndex];
				if(stageIcon != null)
				{
					stageIcon.LoadFriendScoreInfo(friendScoreDic[allStageIndex]);
					
					
					
					if(!_friendStageIconDic.ContainsKey(stageAllIndex))
					{
						_friendStageIconDic.Add(stageAllIndex, stageIcon);
					}
				}
			}
		}
	}
	
	private void HideLevelFriendScore(int levelIndex)
	{
		// Matching keys are gathered in this reused list and removed from _friendStageIconDic only
		// after the pass over the board's stages.
		_removeScoreStageAllIndexList.Clear();
		
		StageIcon stageIcon = null;
		
		LevelBoard levelBoard = levelBoardList[levelIndex];
		
		for(int i = 0; i < levelBoard.stageIndexList.Count; i++)
		{
			int stageAllIndex = levelBoard.stageIndexList[i];
			
			if(_friendStageIconDic.ContainsKey(stageAllIndex))
			{
				stageIcon = _friendStageIconDic[stageAllIndex];
				stageIcon.ClearFriendScoreInfo();
				
				_removeScoreStageAllIndexList.Add(stageAllIndex);
			}
		}
		
		for(int i = 0; i < _removeScoreStageAllIndexList.Count; i++)
		{
			_friendStageIconDic.Remove(_removeScoreStageAllIndexList[i]);
		}
	}
	
	
	
	IEnumerator TestDragAmount()
	{
		yield return new WaitForSeconds(0.3f);
		
		_stageIconDic[_preStageIndex].ChangeState(GameConfig.StageState.Clear);
		_stageIconDic[_currentStageIndex].ChangeState(GameConfig.StageState.Now);
		
		float currentPosY = _stagePosDic[_currentStageIndex];
		if(currentPosY < _clipHalfSize)
		{
			currentPosY = _clipHalfSize;
		}
		else if(currentPosY > _scrollSize - _clipHalfSize)
		{
			currentPosY = _scrollSize - _clipHalfSize;
		}
		
		float bottom = _clipHalfSize;
		float top = _scrollSize - _clipHalfSize;
		
		float dragSize = top - bottom;
		scrollView.SetDragAmount(0f, (dragSize - (currentPosY - _clipHalfSize)) / dragSize, false);
		
		_preStageIndex = _currentStageIndex;
		_currentStageIndex++;
		
		if(_currentStageIndex > 655)
		{
			_currentStageIndex = 655;
		}
		StartCoroutine(TestDragAmount());
	}
	
	void CalcLevelIndex(float clipOffset)
	{
		// The band is _clipSize tall and starts at clipOffset; every rect has the same x range of
		// width 10, so only the vertical ranges decide overlap.
		Rect clipRect = new Rect(new Vector2(0, clipOffset), new Vector2(10, _clipSize));
		
		Dictionary<int, Vector2>.Enumerator iterator = _levelSizeDic.GetEnumerator();
		while(iterator.MoveNext())
		{
			Vector2 pos = iterator.Current.Value;
			// Rect.Overlaps requires a strict overlap, so a level that only touches the band's
			// edge counts as outside.
			Rect levelRect = new Rect(new Vector2(0, pos.x), new Vector2(10, pos.y));
			int levelIndex = iterator.Current.Key;
			
			int index = _activeLevelList.FindIndex(delegate(int x) { return x == levelIndex; });
			
			if(levelRect.Overlaps(clipRect))
			{
				if(index == -1)
				{
					NGUITools.SetActive(levelRootObjectList[levelIndex], true);
					
					_activeLevelList.Add(levelIndex);
					
					if(Singleton<UserManager>.instance.isFBLogin)
					{
						ShowLevelFriendScore(levelIndex);
					}
				}
			}
			else
			{
				if(index != -1)
				{
					NGUITools.SetActive(levelRootObjectList[levelIndex], false);
					
					_activeLevelList.RemoveAt(index);

					if(Singleton<UserManager>.instance.isFBLogin)
					{
						HideLevelFriendScore(levelIndex);
					}
				}
			}
		}
	}
	
	private IEnumerator CheckScrollView()
	{
		// Runs once per frame: each branch that does not rebuild starts the coroutine again, while
		// a rebuild ends this chain and OnReposition starts a new one.
		yield return new WaitForEndOfFrame();

		Bounds bo = scrollView.bounds;
		Vector4 clip = scrollView.panel.finalClipRegion;
		
		// The band starts one _clipOffset below the clip centre; without soft clipping, a panel
		// 1000 high centred at 3000 gives a band from 2000 to 4000.
		float currentClipOffset = clip.y - _clipOffset;
		CalcLevelIndex(currentClipOffset);
		
		// A rebuild happens only after scrolling more than 125 units past the limits set in
		// OnReposition, and only if StageDocs names a different end level (or, in the other
		// direction, a higher one).
		if(clip.y < _scrollBottom - 125f)
		{
			int showlevel = Singleton<StageDocs>.instance.GetShowLastLevel(_startLevelIndex, true);
			if(showlevel != _endLevelIndex)
			{
				MakeLevel(showlevel, false, true);
			}
			else
			{
				StartCoroutine(CheckScrollView());
			}
		}
		else if(clip.y > _scrollTop + 125f)
		{
			int showlevel = Singleton<StageDocs>.instance.GetShowLastLevel(_startLevelIndex, false);
			if(showlevel > _endLevelIndex)
			{
				MakeLevel(showlevel, false, false);
			}
			else
			{
				StartCoroutine(CheckScrollView());
			}
		}
		else
		{
			StartCoroutine(CheckScrollView());
		}
	}

	private void OnReposition()
	{
		if(_initialize)
		{
			LevelBoard levelBoard = null;
			
			int clearAllStageIndex = Singleton<UserManager>.instance.clearAllStageIndex;
			int startStageIndex = Singleton<StageDocs>.instance.GetStartStageIndex(_startLevelIndex + 1);
			
			_stageIconDic.Clear();
			_stagePosDic.Clear();
			for(int i = 0; i < levelBoardList.Count; i++)
			{
				levelBoard = levelBoardList[i];
				levelBoard.stageIndexList.Clear();
				
				float levelPosY = levelBoard.gameObject.transform.localPosition.y;
				
				int stageIndex = 1;
				for(int j = 0; j < levelBoard.stagePointArray.Length; j++)
				{
					GameObject pointObject = levelBoard.stagePointArray[j];
					
					StageIcon stageIn = NGUITools.AddChild(pointObject, levelBoard.stageIconPrefab).GetComponent<StageIcon>();
					
					GameConfig.StageState stageState = GameConfig.StageState.Lock;
					// With 41 stages cleared, stage 41 is Clear, 42 is Now, and 43 onward is Lock.
					if(clearAllStageIndex >= startStageIndex)
					{
						stageState = GameConfig.StageState.Clear;
					}
					else if(clearAllStageIndex  + 1 == startStageIndex)
					{
						stageState = GameConfig.StageState.Now;
					}
					else
					{
						stageState = GameConfig.StageState.Lock;
					}
					
					// Arguments are the absolute level number (window start + i + 1), the stage
					// number within its board counting from 1, the all-stage index, and the
					// point's x position truncated to an int.
					stageIn.Initialize(this, _startLevelIndex + i + 1, stageIndex, startStageIndex, stageState, (int)pointObject.transform.localPosition.x);
					_stageIconDic.Add(startStageIndex, stageIn);

					float pointPosY = levelPosY + pointObject.transform.localPosition.y;
					_stagePosDic.Add(startStageIndex, pointPosY);
					
					levelBoard.stageIndexList.Add(startStageIndex);
					
					startStageIndex++;
					stageIndex++;
				}
			}
			
			// Friend scores are requested only after all icons exist, because the completion path
			// looks them up in _stageIconDic.
			if(Singleton<UserManager>.instance.isFBLogin)
			{
				// After scroll View Update, Load friends score data
				Singleton<UserManager>.instance.LoadAppScoresToFacebook();
			}
			
			Vector4 clipVector = scrollView.panel.finalClipRegion;
			
			// The test band is twice the panel height, _clipOffset is one height and _clipHalfSize
			// is half a height; soft clipping reduces the offset and half size by the softness.
			_clipSize = clipVector.w * 2f;
			_clipOffset = clipVector.w;
			_clipHalfSize = clipVector.w * 0.5f;
			
			if(scrollView.panel.clipping == UIDrawCall.Clipping.SoftClip)
			{
				_clipOffset = _clipOffset - scrollView.panel.clipSoftness.y;
				_clipHalfSize = _clipHalfSize - scrollView.panel.clipSoftness.y;
			}
			
			// _currentStageIndex must belong to this window, or the lookup throws; its height is
			// clamped so the target stays within the scrollable range.
			float currentPosY = _stagePosDic[_currentStageIndex];
			if(currentPosY < _clipHalfSize)
			{
				currentPosY = _clipHalfSize;
			}
			else if(currentPosY > _scrollSize - _clipHalfSize)
			{
				currentPosY = _scrollSize - _clipHalfSize;
			}
			
			_scrollBottom = _clipHalfSize;
			_scrollTop = _scrollSize - _clipHalfSize;
			
			// The drag amount is 1 at the bottom limit and 0 at the top. With a scroll size of
			// 4000 and a half size of 500, dragSize is 3000, and a stage at 2000 gives (3000 -
			// 1500) / 3000 = 0.5.
			float dragSize = _scrollTop - _scrollBottom;
			// Bounds are invalidated first so the scroll view measures the newly built content
			// before the drag amount is applied.
			scrollView.InvalidateBounds();
			scrollView.SetDragAmount(0f, (dragSize - (currentPosY - _clipHalfSize)) / dragSize, false);
			scrollView.UpdatePosition();
			
			StartCoroutine(CheckScrollView());
			
			Singleton<StageManager>.instance.HideLoadingPopup();
		}
	}
}
