/*
 * Runs one stage of a word-finding puzzle. Create decodes a stage file into a square grid of
 * answer chips and a board of question chips, one per letter of each target word. Touches are
 * hit-tested against a grid layout chosen by board size, and the chips the player presses and
 * drags across collect in _pressList. On release the spelled text is matched against the unfound
 * words; matched chips leave the grid and the chips above them fall, and an empty grid starts the
 * clear flow (score, popups, ad, next stage). Every start, retry or next stage runs Clear, Create
 * and AllocateUseHint in that order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;
using UnityEngine;
using HangulLibrary;
using ArabicSupport;

public class FindWord : MonoBehaviour
{
	/// <summary>
	/// Layout tables indexed by _allocIndex, which is board_size - 2, so the six entries cover
	/// board sizes 2 to 7. Start is the local position of cell (0,0), gap is the step between cells
	/// and size is one chip's extent.
	/// </summary>
	private int[] _startAnswerXs = {
		-149, 
		-222, 
		-252, 
		-268, 
		-293, 
		-292
	};
	
	private int[] _startAnswerYs = {
		-338, 
		-395, 
		-426, 
		-444, 
		-449, 
		-465
	};
	
	private int[] _gapAnswerXs = {
		296, 
		225, 
		169, 
		135, 
		117, 
		98
	};
	
	private int[] _gapAnswerYs = {
		290, 
		219, 
		164, 
		132, 
		109, 
		96
	};
	
	private int[] _sizeAnswerXs = {
		290, 
		220, 
		163, 
		130, 
		112, 
		92
	};
	
	private int[] _sizeAnswerYs = {
		283, 
		215, 
		159, 
		126, 
		107, 
		90
	};
	
	/// <summary>
	/// Fraction of a chip's width and height cut from each side when hit-testing during a drag.
	/// With 0.25, only the middle half of a chip picks it up.
	/// </summary>
	private float[] _dragSensitivity = {
		0.25f, 
		0.25f, 
		0.25f, 
		0.25f, 
		0.25f, 
		0.25f
	};
	
	/// <summary>
	/// Grid cell of the last chip added to the selection; -1 means none.
	/// </summary>
	private int _prevChipX = -1;
	private int _prevChipY = -1;
	
	/// <summary>
	/// Maximum cells on one question line for each board size, counting one gap cell between words.
	/// </summary>
	private int[] _questionColumnCount = {
		5, 
		7, 
		9, 
		13, 
		15, 
		17
	};
	
	private int[] _questionCount = {
		5,
		14,		// 2 + 3 + 4 + 5
		27,		// 2 + 3 + 4 + 5 + 6 + 7
		39,
		60,
		85
	};
	
	/// <summary>
	/// Answer chips still on the grid, keyed by y * boardSize + x. Found chips are removed, so an
	/// empty dictionary means the stage is done.
	/// </summary>
	private Dictionary<int, FindWordAnswerChip> _answerChipDic = new Dictionary<int, FindWordAnswerChip>();
	private List<string> _wordList = new List<string>();
	/// <summary>
	/// Parallel to _wordList: true once that word has been found.
	/// </summary>
	private List<bool> _wordCorrectList = new List<bool>();
	private List<int> _wordLengthList = new List<int>();
	
	/// <summary>
	/// Question chips per word index, one chip per character of the word.
	/// </summary>
	private Dictionary<int, List<FindWordQuestionChip>> _questionChipDic = new Dictionary<int, List<FindWordQuestionChip>>();
	
	private int _startAnswerX;
	private int _startAnswerY;
	
	private int _gapAnswerX;
	private int _gapAnswerY;
	
	private int _sizeAnswerX;
	private int _sizeAnswerY;
	
	private int _allocIndex;
	/// <summary>
	/// Id of the touch that started the current selection; -100 means no touch is active.
	/// </summary>
	private int _currentTouchID = -100;
	
	private LevelData levelData;
	
	private int _allLetterCount;
	
	private List<FindWordAnswerChip> _pressList = new List<FindWordAnswerChip>();
	
	public FindWordAnswerBoard findWordAnswerBoard;
	Hangul _hangul = new Hangul();
	private bool _enablePlay = true;
	private bool _dragStart;
	
	private FindWordQuestionBoard findWordQuestionBoard;
	
	private SingleCategoryData _curSingleData;
	private SingleLevelData _curLevelData;
	private SingleStageData _curStageData;
	
	private int _lastHintWordIndex = -1;
	private int _hintCount = 0;
	/// <summary>
	/// Per word index, one flag per letter telling whether a hint has revealed it. The flags are
	/// loaded from and saved to UserManager, and they survive a retry.
	/// </summary>
	private SortedDictionary<int, List<bool>> _useHintDic = new SortedDictionary<int, List<bool>>();
	
	private int _soundIndex = 1;
	private int _selectLevelIndex = 1;
	private int _selectStageIndex = 1;
	private int _selectAllStageIndex = 1;
	
	public ClearType _clearType;
	public GameConfig.SupportLanguage _selectLanguage;
	
	private bool _isCombine;
	
	private bool _isAlreadyClearLevel;
	
	private bool _isFirstTwoQustionStage;
	private int _firstTwoQustionFailCount;
	
	private bool _isFirstRetryStage;
	private int _firstRetryFailCount;
	private bool _isAlreadyClearStage;
	
	/*
	 * View
	 */
	public GameObject root; // Game 씬의 root
	public Camera gameCamera; // Game 씬의 카메라
	public UICamera uiCamera; // Game 씬의 uiCamera
	public GameObject[] answerChips;
	public GameObject[] questionBoards;
	public GameObject[] questionChips; // Board 속 Chip
	public GameObject[] questionEmptyChips; // Board 속 Empty Chip (다음 단어가 있을 경우 생성)
	public FindWordInputBox findWordInputBox;
	public GameObject touchPointObject;
	public TouchTrailPool touchTrailPool;
	public PlayMakerFSM effectFSM;
	public BgAlien bgAlien;
	public BgBabyAlien[] bgBabyAlienArray;
	public BgStar bgStar;
	
	public UILabel startEffectLabel;
	public UILabel clearEffectLabel;
	public UILabel scoreDescLabel;
	public UILabel plusScoreLabel;
	public UILabel allScoreLabel;
	
	public UILabel hintCountButtonLabel;
	public UILabel stageNumberLabel;
		
	/// <summary>
	/// Clear must run first so the dictionaries are empty before Create calls Add on them, since
	/// Add throws on a duplicate key. AllocateUseHint needs the question chips and hint flags that
	/// Create fills.
	/// </summary>
	public void LetsPlay()
	{
		Clear (false);
		Create (false);
		AllocateUseHint ();
	}
	
	void Start()
	{
		// 힌트 버튼 리프레쉬 설정
		UserManager.OnRefreshHint += OnRefreshHint;
		
		// Only one touch is handled, and it is tracked through _currentTouchID.
		Input.multiTouchEnabled = false;
	}
	
	void OnDestroy()
	{
		// The event is reached through the type, so the handler is removed here; otherwise it
		// would keep firing on a destroyed component.
		UserManager.OnRefreshHint -= OnRefreshHint;		
	}
		
	/// <summary>
	/// A retry keeps the hint state and the tutorial-stage flags, while a fresh start resets them.
	/// The tutorial fail counters are always reset.
	/// </summary>
	private void Clear(bool retry)
	{
		// 파괴될만한 lists 클리어 해주기, 딕셔너리 lists
		_answerChipDic.Clear ();
		if (levelData != null)
		{
			levelData.tileDataDic.Clear();
		}
		_wordList.Clear();
		_wordCorrectList.Clear();
		_wordLengthList.Clear ();
		_allLetterCount = 0;
		
		foreach (KeyValuePair<int, List<FindWordQuestionChip>> item in _questionChipDic)
		{
			item.Value.Clear ();
		}
		_questionChipDic.Clear ();
		
		// Restore the "no active touch" state so a touch left over from the previous stage cannot
		// finish a selection.
		_currentTouchID = -100;
		_dragStart = false;
		_pressList.Clear();
		_enablePlay = false;
		
		_prevChipX = -1;
		_prevChipY = -1;
		
		// The question board is instantiated per stage, so it is destroyed here. The answer chips
		// are left to findWordAnswerBoard.Clear.
		if (findWordQuestionBoard != null)
		{
			Destroy (findWordQuestionBoard.gameObject);
			findWordQuestionBoard = null;
		}
		
		findWordAnswerBoard.Clear();
		
		if (retry == false)
		{
			_lastHintWordIndex = -1;
			_hintCount = 0;
			_useHintDic.Clear ();
			
			_isFirstTwoQustionStage = false;
			_isFirstRetryStage = false;
		}
		
		_firstTwoQustionFailCount = 0;
		_firstRetryFailCount = 0;
	}
	
	private void Create(bool retry)
	{
		SingleManager singleManager = SingleManager.instance;
		UserManager userManager = UserManager.instance;
		
		_selectLanguage = userManager.selectLanguage;
		_selectLevelIndex = singleManager.selectLevelIndex;
		_selectStageIndex = singleManager.selectStageIndex;
		_selectAllStageIndex = singleManager.selectAllStageIndex;
		_isAlreadyClearLevel = userManager.IsClearLevel (_selectLevelIndex);
		
		int clearAllStageIndex = Singleton<UserManager>.instance.clearAllStageIndex;
		
		// Whether the stage now being set up was cleared before.
		_isAlreadyClearStage = clearAllStageIndex >= _selectAllStageIndex;
		
		_curSingleData = singleManager.singleData;
		_curLevelData = _curSingleData.levelDic[_selectLevelIndex];
		_curStageData = _curLevelData.stageDic[_selectStageIndex];
		
		// On a retry, _useHintDic still holds this stage's flags from before, so nothing is
		// reloaded.
		if (retry == false)
		{
			userManager.LoadUseHintData ((int)_selectLanguage, _selectAllStageIndex, ref _useHintDic);
		}
		
		startEffectLabel.text = TextDocs.content("GAME_START_TEXT");
		clearEffectLabel.text = TextDocs.content("GAME_CLEAR_TEXT");
		scoreDescLabel.text = TextDocs.content("STAGE_SCORE_TEXT");
		plusScoreLabel.text = string.Empty;
		allScoreLabel.text = string.Empty;
		
		hintCountButtonLabel.text = string.Format ("{0}", userManager.hintCount);
		stageNumberLabel.text = string.Format(TextDocs.content("STAGE_NUMBER"), _selectAllStageIndex);
		
		findWordInputBox.SetInputLabel(string.Empty);
		levelData = new LevelData();
		
		// 스테이지 데이터 읽기
		string path = string.Format ("Stages/single_{0}_{1}_{2}_1", (int)_selectLanguage, _selectLevelIndex, _selectStageIndex);
		// The path is built from the language number, level index and stage index.
		TextAsset stageText = Resources.Load (path) as TextAsset;
		
		// 스테이지 데이터 UI에 세팅해주기
		if (stageText.text.CompareTo(string.Empty) != 0)
		{
			// The stage text is Base64 of UTF-8 JSON. It holds board_data (board_size, tile_list
			// of x/y/letter, word_list) and info_data.combine.
			var getBase64Data = Encoding.UTF8.GetString(System.Convert.FromBase64String(stageText.text));			
			var jsonRoot = JSON.Parse(getBase64Data);
		
			var boardData = jsonRoot["board_data"];
			
			levelData.boardSize = boardData["board_size"].AsInt;
			// Example: a board_size of 4 gives index 2, which selects answerChips[2], start
			// (-252,-426), gap (169,164) and size (130,126).
			_allocIndex = levelData.boardSize-2;

			var tileData = boardData["tile_list"].AsArray;
			GameObject chipObject = answerChips[_allocIndex];
			
			_startAnswerX = _startAnswerXs[_allocIndex];
			_startAnswerY = _startAnswerYs[_allocIndex];
			
			_gapAnswerX = _gapAnswerXs[_allocIndex];
			_gapAnswerY = _gapAnswerYs[_allocIndex];
			
			_sizeAnswerX = _sizeAnswerXs[_allocIndex];
			_sizeAnswerY = _sizeAnswerYs[_allocIndex];
			
			for(int i = 0; i < tileData.Count; i++)
			{
				TileData data = new TileData();
				JSONNode node = tileData[i];
				
				data.x = node["x"].AsInt;
				data.y = node["y"].AsInt;
				data.letter = node["letter"];
				
				// The key is row-major. On a 4-wide board, tile (1,2) gets key 2*4+1 = 9. The same
				// key indexes _answerChipDic.
				levelData.tileDataDic.Add (data.y * levelData.boardSize + data.x, data);
				// The template's position is set for each tile just before it is passed to
				// AddChild. Example on a 4-wide board: tile (1,2) goes to (-252+169, -426+2*164) =
				// (-83, -98).
				chipObject.transform.localPosition = new Vector3((_startAnswerX + data.x * _gapAnswerX), (_startAnswerY + data.y * _gapAnswerY), 0);
				
				FindWordAnswerChip findWordAnswerChip = CommonUtil.AddChild(findWordAnswerBoard.rootABObject, chipObject).GetComponent<FindWordAnswerChip>();
				
				findWordAnswerChip.SetTileData (data);
				findWordAnswerChip.SetLanguage (_selectLanguage);
				_answerChipDic.Add (data.y * levelData.boardSize + data.x, findWordAnswerChip);
			}
			
			findWordQuestionBoard = CommonUtil.AddChild(root, questionBoards[_allocIndex]).GetComponent<FindWordQuestionBoard>();

			if(_selectLanguage == GameConfig.SupportLanguage.Arabic)
			{
				findWordQuestionBoard.SetArabic ();
			}

			GameObject qChipObject = questionChips[_allocIndex];
			
			var arrayData = boardData["word_list"].AsArray;
			
			for(int i = 0; i < arrayData.Count; i++)
			{
				_wordList.Add (arrayData[i]);
				_wordCorrectList.Add(false);
				// Lengths count UTF-16 chars, the same unit that later creates one question chip
				// per char.
				_wordLengthList.Add (arrayData[i].Value.Length);
				
				_allLetterCount += arrayData[i].Value.Length;
			}
			
			
			var infoData = jsonRoot["info_data"];
			
			// A missing or invalid "combine" value leaves _isCombine false. The flag turns on
			// Korean jamo composition in AddPressList.
			bool.TryParse (infoData["combine"].Value, out _isCombine);
			findWordInputBox.SetLanguage (_selectLanguage, _isCombine);
			
			int wordCount = 0;
			int tableCount = 0;
			
			// Each pass fills one line (chipTable entry) with as many whole words as fit. It stops
			// when the words or the tables run out.
			while (wordCount < _wordList.Count)
			{
				if (tableCount >= findWordQuestionBoard.chipTable.Length)
				{
					break;
				}
				
				int endWordIndex;
				int curColumnLength;
				
				CalcQuestionColumn(wordCount, out endWordIndex, out curColumnLength);
				
				for(int index = 0; wordCount + index <= endWordIndex; index++)
				{
					List<FindWordQuestionChip> chipList = new List<FindWordQuestionChip>();
					
					bool isNotExist = true;
					
					// Flags loaded from saved data are kept. A word without saved flags gets a new
					// all-false list, one flag per letter.
					if (_useHintDic.ContainsKey (wordCount + index) == true)
					{
						isNotExist = false;
					}
					
					List<bool> chipListHint = null;
					if (isNotExist == true)
					{
						chipListHint = new List<bool>();
					}
					
					// Every word on a line except the first is preceded by an empty chip that acts
					// as the separator cell counted in CalcQuestionColumn.
					if (index != 0)
					{
						GameObject emptyObject = CommonUtil.AddChild (findWordQuestionBoard.chipTable[tableCount].gameObject,
						                                              questionEmptyChips[_allocIndex]);
					}
					
					string word = _wordList[wordCount + index];
					char[] wordString = word.ToCharArray();
					
					for(int iString = 0; iString < wordString.Length; iString++)
					{
						string letter = wordString[iString].ToString();
						
						FindWordQuestionChip findWordQuestionChip = CommonUtil.AddChild (findWordQuestionBoard.chipTable[tableCount].gameObject,
						                                                                 qChipObject).GetComponent<FindWordQuestionChip>();
						findWordQuestionChip.SetLanguage (_selectLanguage);
						
						findWordQuestionChip.letterLabel.text = letter;
						chipList.Add (findWordQuestionChip);					
						
						if (isNotExist == true)
						{
							chipListHint.Add (false);
						}
					}
					_questionChipDic.Add (wordCount + index, chipList);
					
					if (isNotExist == true)
					{
						_useHintDic.Add (wordCount + index, chipListHint);
					}
				}
				// The next line starts right after the last word placed on this one.
				wordCount = endWordIndex + 1;
				tableCount++;
			}
			RunEffectStart();
		}
	}
	
	private void AllocateUseHint()
	{
		// Runs after Create and re-shows every saved hint flag on the new question chips. It skips
		// words with no chips, such as words that did not fit into any table.
		SortedDictionary<int, List<bool>>.Enumerator iter = _useHintDic.GetEnumerator();
		
		while (iter.MoveNext () == true)
		{
			List<bool> list = iter.Current.Value;
			
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] == true)
				{
					if (_questionChipDic.ContainsKey (iter.Current.Key) == true)
					{
						List<FindWordQuestionChip> fwcList = _questionChipDic[iter.Current.Key];
						fwcList[i].UseHintChip ();
					}
				}
			}
		}
	}
	
	// 해당 컬럼에 최대한 많이 들어가도록
	private void CalcQuestionColumn(int curWordIndex, out int endWordIndex, out int curColumnLength)
	{
		// Greedy packing: add words while the running total, one gap cell per word included, still
		// fits. Example with a maximum of 7 and lengths [3,3,2]: 3 fits (sum 4), 3 fits (4+3=7,
		// sum 8), 2 does not (10>7), so endWordIndex = cur+1 and curColumnLength = 7.
		int maxColumnLength = _questionColumnCount[_allocIndex];
		
		int sumWordLength = 0;
		int index = 0;
		
		for(; curWordIndex + index < _wordLengthList.Count; index++)
		{
			int wordIndex = curWordIndex + index;
			int curWordLength = _wordLengthList[wordIndex];
			
			// 칸 수가 꽉 차지 않았을 때만 작동
			if (sumWordLength + curWordLength <= maxColumnLength)
			{
				sumWordLength += curWordLength;
				sumWordLength++; // 단어가 나뉘는 틈 1칸
			}
			else
			{
				// Undo the trailing gap cell and step back to the last word that fit. If the very
				// first word is too long, endWordIndex becomes curWordIndex - 1, so the caller
				// places nothing on that line and moves to the next table.
				sumWordLength--; // 단어가 나뉘는 틈 1칸은 빼줘야 한다
				index--;
				break;
			}
		}
		
		endWordIndex = curWordIndex + index;
		
		// If the loop ran out of words without a break, index is one past the last word, so it is
		// clamped back.
		if (endWordIndex >= _wordLengthList.Count)
		{
			endWordIndex = _wordLengthList.Count - 1;
		}
		
		curColumnLength = sumWordLength;
	}
		
	/// <summary>
	/// Marks every question chip of the found word as solved. An index with no chips does nothing.
	/// </summary>
	private void CorrectAnswer(int answerIndex)
	{
		if (_questionChipDic.ContainsKey(answerIndex))
		{
			List<FindWordQuestionChip> chipList = _questionChipDic[answerIndex];
			
			for(int i = 0; i < chipList.Count; i++)
			{
				FindWordQuestionChip chip = chipList[i];
				chip.CorrectChip ();
			}
		}
	}
	
	private void RunEffectIdle()
	{
		if (effectFSM != null)
		{
			effectFSM.Fsm.Event ("runEffectIdle");
		}
	}
	
	private void RunEffectStart()
	{
		// The stage music starts before the start effect. Input stays disabled (Clear set
		// _enablePlay false) until OnFinishStart.
		SoundManager.instance.PlayBGM("STAGE_BGM");
		
		if (effectFSM != null)
		{
			effectFSM.Fsm.Event ("runEffectStart");
		}
	}
	
	/// <summary>
	/// Re-enables input and shows at most one tutorial. The priority is the retry tutorial, then
	/// the two-question one, then the basic one on stage 1, and each appears only on a stage not
	/// yet cleared. The PlayerPrefs flags keep each from showing twice, and the first two also mark
	/// the basic one as shown.
	/// </summary>
	public void OnFinishStart()
	{
		_enablePlay = true;
		
		int showTutorialRetry = PlayerPrefs.GetInt("ShowTutorialRetry", 0);
		int showTutorialTwoQ = PlayerPrefs.GetInt("ShowTutorialTwoQ", 0);
		int showTutorial = PlayerPrefs.GetInt("ShowTutorial", 0);
		
		if (_isAlreadyClearStage == false && GameConfig.RetryTutorial[(int)_selectLanguage] == _selectAllStageIndex && showTutorialRetry == 0)
		{
			PopupManager.instance.ShowTutorialPopup(3);
			PlayerPrefs.SetInt("ShowTutorial", 1);
			PlayerPrefs.SetInt("ShowTutorialRetry", 1);
			_isFirstRetryStage = true;
		}
		else if (_isAlreadyClearStage == false && GameConfig.TwoQuestionTutorial[(int)_selectLanguage] == _selectAllStageIndex && showTutorialTwoQ == 0)
		{
			PopupManager.instance.ShowTutorialPopup(1);
			PlayerPrefs.SetInt("ShowTutorial", 1);
			PlayerPrefs.SetInt("ShowTutorialTwoQ", 1);
			_isFirstTwoQustionStage = true;
		}
		else if (_isAlreadyClearStage == false && _selectAllStageIndex == 1 && showTutorial == 0)
		{
			PopupManager.instance.ShowTutorialPopup(0);
			PlayerPrefs.SetInt("ShowTutorial", 1);
		}
	}
	
	private void EndGameProgress()
	{
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
		{
			AchievementDocs.instance.CheckAchievement(AchievementData.Kind.STAGE_CLEAR, _selectAllStageIndex);
		}
		// ClearStage decides the clear type that later picks the branch in BranchClearType.
		_clearType = SingleManager.instance.ClearStage();
		
		int clearAllStageIndex = Singleton<UserManager>.instance.clearAllStageIndex;
		
		// Once clearAllStageIndex is above 35, each non-failed clear counts toward an
		// interstitial. When the count reaches the per-language threshold, the game is marked
		// paused and an ad is preloaded. CheckShowAd later shows the ad and resets the count.
		if (_clearType != ClearType.Fail && clearAllStageIndex > 35) 
		{
			int language = (int)_selectLanguage;
			
			int stageCount = Singleton<AdDocs>.instance.getAdStageCount(language);
			
			Singleton<UserManager>.instance.stageClearAdCount ++;
			
			if (Singleton<UserManager>.instance.stageClearAdCount >= stageCount)
			{
				Singleton<GameManager>.instance.exceptionPause = true;
				
				Singleton<CommonAdManager>.instance.PrepareLoadInterstitialAd();
			}
		}
		
		RunEffectClear();
	}
	
	private void RunEffectClear()
	{
		if (effectFSM != null)
		{
			// Replays and failures show +0; new clears show the stage's score. The total is shown
			// in both cases.
			if (_clearType == ClearType.AlreadyClear || _clearType == ClearType.Fail)
			{
				plusScoreLabel.text = string.Format("+{0}", 0);
			}
			else
			{
				plusScoreLabel.text = string.Format("+{0}", _curStageData.score);
			}
			allScoreLabel.text = string.Format("{0}", _curSingleData.score);
			effectFSM.Fsm.Event ("runEffectClear");
		}
	}
	
	public void OnFinishClear()
	{
		BranchClearType ();
	}
	
	/// <summary>
	/// Runs after the clear effect ends. A new stage clear may show a review popup, but only once
	/// per review stage, because the PlayerPrefs key is set before the popup. Otherwise it goes to
	/// the ad check. Level and full clears open the level-complete popup, whose last argument is
	/// true only for AllClear. Fail does nothing.
	/// </summary>
	private void BranchClearType()
	{
		switch (_clearType)
		{
		case ClearType.AlreadyClear:
			CheckShowAd ();
			break;
		case ClearType.StageClear:
			string retentionStr = string.Format("RealStageClear{0:D4}", _selectAllStageIndex);
			Singleton<IGAWorksManager>.instance.Retention (retentionStr);
			
			bool isReviewStage = false;
			int reviewStageNumber = 0;
			
			for (int i = 0; i < GameConfig.ReviewPopupStage.Length; i++)
			{
				if (GameConfig.ReviewPopupStage[i] == _selectAllStageIndex)
				{
					reviewStageNumber = GameConfig.ReviewPopupStage[i];
					isReviewStage = true;
				}
			}
			if (isReviewStage == true)
			{
				int resCount = PlayerPrefs.GetInt (string.Format ("ReviewPopup_{0}", reviewStageNumber), 0);
				
				if (resCount == 0)
				{
					PlayerPrefs.SetInt (string.Format ("ReviewPopup_{0}", reviewStageNumber), 1);
					
					PopupManager.instance.ShowReviewPopup (this);
				}
				else
				{
					CheckShowAd ();
				}
			}
			else
			{
				CheckShowAd ();		
			}
			break;
		case ClearType.LevelClear:
			string levelBadgeText = string.Format("Level {0}", _selectLevelIndex);
			PopupManager.instance.ShowSingleCompleteLevelPopup(this, _curSingleData.score, levelBadgeText, _isAlreadyClearLevel, false);
			break;
		case ClearType.AllClear:
			string allBadgeText = string.Format("Level {0}", _selectLevelIndex);
			PopupManager.instance.ShowSingleCompleteLevelPopup(this, _curSingleData.score, allBadgeText, _isAlreadyClearLevel, true);
			break;
		case ClearType.Fail:
			break;
		}
	}
	
	/// <summary>
	/// Uses the same counter and threshold that EndGameProgress raised. At or above the threshold
	/// it resets the counter and hands off to the interstitial; otherwise it goes straight to the
	/// next stage.
	/// </summary>
	public void CheckShowAd ()
	{
		int language = (int)_selectLanguage;
		
		int stageCount = Singleton<AdDocs>.instance.getAdStageCount(language);
		if (Singleton<UserManager>.instance.stageClearAdCount >= stageCount)
		{
			Singleton<UserManager>.instance.stageClearAdCount = 0;
			
			Singleton<CommonAdManager>.instance.ShowInterstitialAdmob(this);
		}
		else
		{
			MoveNextStage ();		
		}
	}
	
	public void MoveNextStage()
	{
		// LetsPlay runs inside the fade, and Create rereads the selected level and stage from
		// SingleManager.
		Singleton<TransitionEffectCreator>.instance.CreateFadeOutInEffect(() => 
			{
				LetsPlay ();
			});
	}
	
	/// <summary>
	/// Plays the "correct" reaction on the alien, every baby alien and the star. RunEffectX below
	/// is the "wrong" counterpart.
	/// </summary>
	private void RunEffectO()
	{
		bgAlien.RunEffectO ();
		
		for (int i = 0; i < bgBabyAlienArray.Length; i++)
		{
			bgBabyAlienArray[i].RunEffectO ();
		}
		
		bgStar.RunEffectO ();
	}
	
	private void RunEffectX()
	{
		bgAlien.RunEffectX ();
		
		for (int i = 0; i < bgBabyAlienArray.Length; i++)
		{
			bgBabyAlienArray[i].RunEffectX ();
		}
		
		bgStar.RunEffectX ();
	}
	private void OnPress(bool isPressed)
	{
		if (_enablePlay == false)
		{
			return;
		}
		
		if (isPressed == true)
		{
			// Only a new touch can start a selection; presses from other touches are ignored while
			// one is active.
			if (_currentTouchID == -100)
			{
				_currentTouchID = UICamera.currentTouchID;
				Vector3 cameraPos = UICamera.lastEventPosition;
				Vector3 worldPoint = gameCamera.ScreenToWorldPoint (cameraPos);
				Vector3 localPoint = findWordAnswerBoard.rootABTransform.worldToLocalMatrix.MultiplyPoint3x4 (worldPoint);
				
				// The hit test shifts by half a chip, floors by the gap and adds 1. Example on a
				// 3-wide board (start -222, gap 225, size 220): localX 10 gives fx = 10+222-110 =
				// 122, floor(0.54)+1 = 1, so column 1. localX -222 gives fx = -110, floor(-0.49)+1
				// = 0.
				float fx = localPoint.x - _startAnswerX - _sizeAnswerX * 0.5f;
				float fy = localPoint.y - _startAnswerY - _sizeAnswerY * 0.5f;
				
				int x = Mathf.FloorToInt(fx / _gapAnswerX) + 1;
				int y = Mathf.FloorToInt(fy / _gapAnswerY) + 1;
				
				if ((0 <= x && x < levelData.boardSize) && 
				    (0 <= y && y < levelData.boardSize))
				{
					int key = y * levelData.boardSize + x;
					
					if (_answerChipDic.ContainsKey(key))
					{
						FindWordAnswerChip findWordAnswerChip = _answerChipDic[key];
						
						// Only a chip that accepts the press starts a drag. The touch marker,
						// trail and input box appear only then.
						if (findWordAnswerChip.PressChip() == true)
						{
							_dragStart = true;
							_prevChipX = x;
							_prevChipY = y;
							NGUITools.SetActive (touchPointObject, true);
							touchPointObject.transform.localPosition = localPoint;
							touchTrailPool.CreateTouchTrail(localPoint);
							findWordInputBox.ShowInputBox ();
							
							AddPressList(findWordAnswerChip);
						}
					}
				}
			}
		}
		else
		{
			// 눌렀던 가장 처음 것만 그것을 놓았을 경우 작동
			if (_currentTouchID == UICamera.currentTouchID)
			{
				// Releasing the starting touch ends the selection whether or not a word was
				// formed.
				_currentTouchID = -100;
				_soundIndex = 1;
				// 터치 위치 표시를 없앤다
				NGUITools.SetActive (touchPointObject, false);
				findWordInputBox.HideInputBox ();
				
				// 드래그 시작하는 것을 막는다
				_dragStart = false;
				_prevChipX = -1;
				_prevChipY = -1;
				
				// The selection is the pressed letters in press order, compared as raw letters
				// even when the input box shows composed text.
				StringBuilder sb = new StringBuilder();

				for (int i = 0; i < _pressList.Count; i++)
				{
					TileData tileData = _pressList[i].tileData;
						
					sb.Append(tileData.letter);
				}
				bool isCorrect = false;
				for (int i = 0; i < _wordList.Count; i++)
				{
					string word = _wordList[i];
				
					// Only an unfound word can match. With duplicate words, each release marks
					// just the first unfound copy.
					if (word.CompareTo (sb.ToString ()) == 0 && _wordCorrectList[i] == false)
					{
						CorrectAnswer(i);
						
						_wordCorrectList[i] = true;
						
						isCorrect = true;
				
						break;
					}
				}
				
				if (isCorrect == true)
				{
					Singleton<SoundManager>.instance.PlaySFX ("SUCCESS");

					RunEffectO();
					
					// Found chips leave the grid, so their keys become empty cells for the fall
					// pass.
					for (int i = 0; i < _pressList.Count; i++)
					{
						_pressList[i].CorrectChip ();
						
						TileData tileData = _pressList[i].tileData;
						int key 		= tileData.y * levelData.boardSize + tileData.x;
						
						_answerChipDic.Remove (key);
					}
					
					
					// Each column is scanned from row 1 upward, so lower chips settle before the
					// ones above them fall onto them. Row 0 is the lowest and never falls.
					for (int x = 0; x < levelData.boardSize; x++)
					{
						for (int y = 1; y < levelData.boardSize; y++)
						{
							int key = y * levelData.boardSize + x;
							
							if (_answerChipDic.ContainsKey (key) == true)
							{
								FallChip (x, y);
							}
						}
					}
					
					// An empty grid means every chip was used: input locks and the clear flow
					// starts.
					if (_answerChipDic.Count <= 0)
					{
						_enablePlay = false;
						
						EndGameProgress ();
					}
				}
				else
				{
					// An empty selection (a press that picked no chip) plays no failure effect.
					if (_pressList.Count > 0)
					{
						Singleton<SoundManager>.instance.PlaySFX ("FAIL");						
						RunEffectX ();
						
						if (_isFirstTwoQustionStage == true)
						{
							_firstTwoQustionFailCount++;
						}
						
						// In a tutorial stage, every 10 failed attempts shows that tutorial again
						// and restarts the count. The counters only grow while their stage flag is
						// set.
						if (_firstTwoQustionFailCount >= 10)
						{
							PopupManager.instance.ShowTutorialPopup(1);
							_firstTwoQustionFailCount = 0;
						}
						
						if (_isFirstRetryStage == true)
						{
							_firstRetryFailCount++;
							
						}
						
						if (_firstRetryFailCount >= 10)
						{
							PopupManager.instance.ShowTutorialPopup(3);
							_firstRetryFailCount = 0;
						}
					}

					// 정답이 아닌 것을 선택한 경우 원상태로 복귀
					for (int i = 0; i < _pressList.Count; i++)
					{
						FindWordAnswerChip fwac = _pressList[i];
						fwac.CancelPressChip ();
					}
				}
				
				_pressList.Clear();
			}
		}
	}
	
	private void OnDrag(Vector2 delta)
	{
		if (_enablePlay == false)
		{
			return;
		}
		
		// Dragging extends only the selection begun by the same touch in OnPress.
		if (_dragStart == true && _currentTouchID == UICamera.currentTouchID)
		{
			Vector3 cameraPos = UICamera.lastEventPosition;
			Vector3 worldPoint = gameCamera.ScreenToWorldPoint (cameraPos);
			Vector3 localPoint = findWordAnswerBoard.rootABTransform.worldToLocalMatrix.MultiplyPoint3x4 (worldPoint);
			touchPointObject.transform.localPosition = localPoint;
				
			touchTrailPool.CreateTouchTrail(localPoint);
				
			float fx = localPoint.x - _startAnswerX - _sizeAnswerX * 0.5f;
			float fy = localPoint.y - _startAnswerY - _sizeAnswerY * 0.5f;
			
			int x = Mathf.FloorToInt(fx / _gapAnswerX) + 1;
			// checkFx is the touch's offset from the left edge of chip x. Example on a 3-wide
			// board (size 220): localX 3 gives column 1 and checkFx = 3+222-225+110 = 110, which
			// is inside [55,165], so it is accepted. localX 80 gives column 1 but checkFx 187, so
			// it is rejected with x = -1.
			float checkFx = localPoint.x - _startAnswerX - _gapAnswerX * x + _sizeAnswerX * 0.5f;
			
			if (checkFx > _sizeAnswerX * (1.0f - _dragSensitivity[_allocIndex]))
			{
				x = -1;
			}
			else if (checkFx < _sizeAnswerX * _dragSensitivity[_allocIndex])
			{
				x = -1;
			}
			
			int y = Mathf.FloorToInt(fy / _gapAnswerY) + 1;
			float checkFy = localPoint.y - _startAnswerY - _gapAnswerY * y + _sizeAnswerY * 0.5f;

			if (checkFy > _sizeAnswerY * (1.0f - _dragSensitivity[_allocIndex]))
			{
				y = -1;
			}
			else if (checkFy < _sizeAnswerY * _dragSensitivity[_allocIndex])
			{
				y = -1;
			}
			
			// Against a rejected -1 coordinate these gaps may still be small, but the range check
			// below then fails anyway.
			int gapX = Math.Abs(_prevChipX - x);
			int gapY = Math.Abs(_prevChipY - y);
			
			// Only a cell within one step of the previous chip, diagonals included, can be added
			// to the selection.
			if ((0 <= x && x < levelData.boardSize) && 
				(0 <= y && y < levelData.boardSize) && 
				gapX < 2 && gapY < 2)
			{
				int key = y * levelData.boardSize + x;
					
				if (_answerChipDic.ContainsKey(key))
				{
					FindWordAnswerChip findWordAnswerChip = _answerChipDic[key];
						
					if (findWordAnswerChip.PressChip() == true)
					{
						_dragStart = true;
						_prevChipX = x;
						_prevChipY = y;
							
						AddPressList(findWordAnswerChip);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Moves the chip at (x, startY) down to the lowest empty row at or below it, and updates its
	/// tile coordinates and dictionary key to match.
	/// </summary>
	private void FallChip(int x, int startY)
	{
		int validYindex = -1;
		
		// Scanning downward overwrites validYindex each time, so it ends at the lowest empty row.
		// Example: rows 0 and 2 empty, row 3 holding the chip, row 1 occupied gives validYindex =
		// 0.
		for(int y = startY; y >= 0; y--)
		{
			int key = y * levelData.boardSize + x;
			
			if (!_answerChipDic.ContainsKey(key))
			{
				validYindex = y;
			}
		}
		
		if (validYindex != -1)
		{
			int startKey = startY * levelData.boardSize + x;
			int validKey = validYindex * levelData.boardSize + x;
			
			if (_answerChipDic.ContainsKey(startKey))
			{
				FindWordAnswerChip chip = _answerChipDic[startKey];
				chip.FallChip (new Vector3((_startAnswerX + x * _gapAnswerX), (_startAnswerY + validYindex * _gapAnswerY), 0));
				chip.tileData.x = x;
				chip.tileData.y =validYindex;
			
				// The target key is empty by construction, so the Add cannot collide; the old key
				// is removed afterwards.
				_answerChipDic.Add (validKey, chip);
				_answerChipDic.Remove (startKey);
			}
		}
	}
	
	/// <summary>
	/// Maps one Korean jamo to the one or two Latin letters that _hangul.Input is fed in
	/// AddPressList. Compound vowels and consonant clusters become two letters. Anything unmapped
	/// returns an empty string and so adds nothing.
	/// </summary>
	private string ChangeChoToEn(string ch)
	{
		string result = string.Empty;
		
		if (ch.CompareTo ("ㅁ") == 0)
		{
			result = "a";
		}
		else if (ch.CompareTo ("ㅠ") == 0)
		{
			result = "b";
		}
		else if (ch.CompareTo ("ㅊ") == 0)
		{
			result = "c";
		}
		else if (ch.CompareTo ("ㅇ") == 0)
		{
			result = "d";
		}
		else if (ch.CompareTo ("ㄷ") == 0)
		{
			result = "e";
		}
		else if (ch.CompareTo ("ㄸ") == 0)
		{
			result = "E";
		}
		else if (ch.CompareTo ("ㄹ") == 0)
		{
			result = "f";
		}
		else if (ch.CompareTo ("ㅎ") == 0)
		{
			result = "g";
		}
		else if (ch.CompareTo ("ㅗ") == 0)
		{
			result = "h";
		}
		else if (ch.CompareTo ("ㅑ") == 0)
		{
			result = "i";
		}
		else if (ch.CompareTo ("ㅓ") == 0)
		{
			result = "j";
		}
		else if (ch.CompareTo ("ㅏ") == 0)
		{
			result = "k";
		}
		else if (ch.CompareTo ("ㅣ") == 0)
		{
			result = "l";
		}
		else if (ch.CompareTo ("ㅡ") == 0)
		{
			result = "m";
		}
		else if (ch.CompareTo ("ㅜ") == 0)
		{
			result = "n";
		}
		else if (ch.CompareTo ("ㅐ") == 0)
		{
			result = "o";
		}
		else if (ch.CompareTo ("ㅒ") == 0)
		{
			result = "O";
		}
		else if (ch.CompareTo ("ㅔ") == 0)
		{
			result = "p";
		}
		else if (ch.CompareTo ("ㅖ") == 0)
		{
			result = "P";
		}
		else if (ch.CompareTo ("ㅂ") == 0)
		{
			result = "q";
		}
		else if (ch.CompareTo ("ㅃ") == 0)
		{
			result = "Q";
		}
		else if (ch.CompareTo ("ㄱ") == 0)
		{
			result = "r";
		}
		else if (ch.CompareTo ("ㄲ") == 0)
		{
			result = "R";
		}
		else if (ch.CompareTo ("ㄴ") == 0)
		{
			result = "s";
		}
		else if (ch.CompareTo ("ㅅ") == 0)
		{
			result = "t";
		}
		else if (ch.CompareTo ("ㅆ") == 0)
		{
			result = "T";
		}
		else if (ch.CompareTo ("ㅕ") == 0)
		{
			result = "u";
		}
		else if (ch.CompareTo ("ㅍ") == 0)
		{
			result = "v";
		}
		else if (ch.CompareTo ("ㅈ") == 0)
		{
			result = "w";
		}
		else if (ch.CompareTo ("ㅉ") == 0)
		{
			result = "W";
		}
		else if (ch.CompareTo ("ㅌ") == 0)
		{
			result = "x";
		}
		else if (ch.CompareTo ("ㅛ") == 0)
		{
			result = "y";
		}
		else if (ch.CompareTo ("ㅋ") == 0)
		{
			result = "z";
		}
		else if (ch.CompareTo ("ㅘ") == 0)
		{
			result = "hk";
		}
		else if (ch.CompareTo ("ㅙ") == 0)
		{
			result = "ho";
		}
		else if (ch.CompareTo ("ㅚ") == 0)
		{
			result = "hl";
		}
		else if (ch.CompareTo ("ㅝ") == 0)
		{
			result = "nj";
		}
		else if (ch.CompareTo ("ㅞ") == 0)
		{
			result = "np";
		}
		else if (ch.CompareTo ("ㅟ") == 0)
		{
			result = "nl";
		}
		else if (ch.CompareTo ("ㅢ") == 0)
		{
			result = "ml";
		}
		else if (ch.CompareTo ("ㄳ") == 0)
		{
			result = "rt";
		}
		else if (ch.CompareTo ("ㄵ") == 0)
		{
			result = "sw";
		}
		else if (ch.CompareTo ("ㄶ") == 0)
		{
			result = "sg";
		}
		else if (ch.CompareTo ("ㄺ") == 0)
		{
			result = "fr";
		}
		else if (ch.CompareTo ("ㄻ") == 0)
		{
			result = "fa";
		}
		else if (ch.CompareTo ("ㄼ") == 0)
		{
			result = "fq";
		}
		else if (ch.CompareTo ("ㄽ") == 0)
		{
			result = "ft";
		}
		else if (ch.CompareTo ("ㄾ") == 0)
		{
			result = "fx";
		}
		else if (ch.CompareTo ("ㄿ") == 0)
		{
			result = "fv";
		}
		else if (ch.CompareTo ("ㅀ") == 0)
		{
			result = "fg";
		}
		else if (ch.CompareTo ("ㅄ") == 0)
		{
			result = "qt";
		}
		
		return result;
	}
	
	private void AddPressList (FindWordAnswerChip findWordAnswerChip)
	{
		Singleton<SoundManager>.instance.PlaySFX (string.Format ("WORD_CLICK_{0}", _soundIndex));
				
		// The click sound cycles WORD_CLICK_1 through WORD_CLICK_15. OnPress resets it to 1 on
		// release.
		_soundIndex++;
		if (_soundIndex > 15)
		{
			_soundIndex = 1;
		}
			
		_pressList.Add(findWordAnswerChip);
		// In combine mode the composer is reset and the whole selection replayed on every
		// addition, so the label always shows the composed text of all pressed letters.
		if (_selectLanguage == GameConfig.SupportLanguage.Korean && _isCombine == true)
		{
			_hangul.InitState ();
			string inputString = string.Empty;
	
			for (int i = 0; i < _pressList.Count; i++)
			{
				TileData tileData = _pressList[i].tileData;
				
				char[] letterChar = tileData.letter.ToCharArray();
				
				for (int iChar = 0; iChar < letterChar.Length; iChar++)
				{
					string chStr = ChangeChoToEn(letterChar[iChar].ToString());
					
					char[] chChar = chStr.ToCharArray();
					
					for (int itor = 0; itor < chChar.Length; itor++)
					{
						_hangul.Input(ref inputString, chChar[itor]);
					}
				}
			}
			findWordInputBox.SetInputLabel(inputString);
		}
		else if (_selectLanguage == GameConfig.SupportLanguage.Arabic)
		{
			StringBuilder sb = new StringBuilder();
			
			for (int i = 0; i < _pressList.Count; i++)
			{
				TileData tileData = _pressList[i].tileData;
						
				sb.Append(tileData.letter);
			}
			
			// The joined letters are passed through ArabicFixer.Fix before display. The answer
			// check in OnPress still uses the raw letters.
			findWordInputBox.SetInputLabel(ArabicFixer.Fix (sb.ToString (), true, false));
		}
		else
		{
			StringBuilder sb = new StringBuilder();
			
			for (int i = 0; i < _pressList.Count; i++)
			{
				TileData tileData = _pressList[i].tileData;
				
				sb.Append(tileData.letter);
			}
			
			findWordInputBox.SetInputLabel(sb.ToString ());
		}
	}
		
	/// <summary>
	/// Works only while play is enabled, and disables it at once so repeated taps cannot queue
	/// several rebuilds. Clear(true) keeps the hint flags, so revealed letters come back after the
	/// rebuild.
	/// </summary>
	public void OnClickRetry()
	{
		if (_enablePlay == true)
		{
			SoundManager.PlayButtonClickSound();
			Singleton<SoundManager>.instance.PlaySFX ("RESET");
			_enablePlay = false;
			
			Singleton<TransitionEffectCreator>.instance.CreateFadeOutInEffect(() => 
				{
					Clear (true);
					Create (true);
					AllocateUseHint ();
				});
		}
	}
	
	public void OnClickGameExit()
	{
		SoundManager.PlayButtonClickSound();
		PopupManager.instance.ShowSmallYesNo(TextDocs.content("POPUP_PLAYEXIT_TITLE"), TextDocs.content("POPUP_PLAYEXIT_TEXT"), 
			()=>
			{
				SceneFadeInOut.LoadLevel(1);
			},
			null, null);
	}
	
	private void OnRefreshHint(int count)
	{
		hintCountButtonLabel.text = string.Format ("{0}", count);
	}

	/// <summary>
	/// Returns true if any letter is neither hint-revealed nor already solved. OnClickUseHint
	/// relies on this so that its search finds something to reveal.
	/// </summary>
	private bool CheckUseHint()
	{
		SortedDictionary<int, List<bool>>.Enumerator iter = _useHintDic.GetEnumerator();

		bool check = false;

		while (iter.MoveNext () == true)
		{
			List<bool> list = iter.Current.Value;

			for (int i = 0; i < list.Count; i++)
			{
				if(list[i] == false)
				{
					List<FindWordQuestionChip> fwcList = _questionChipDic[iter.Current.Key];
					if (!fwcList[i].correct)
					{
						check = true;
						break;
					}
				}
			}

			if(check == true)
			{
				break;
			}
		}
	
		return check;
	}

	/// <summary>
	/// Reveals the first letter of this word that has no hint flag, and returns true. If that
	/// letter is already solved, or every flag is set, it returns false and the caller tries the
	/// next word. Example: flags [true,false,false] with chip 1 unsolved sets flag 1 and returns
	/// true.
	/// </summary>
	private bool UseHint(int useHintWordIndex)
	{
		bool isUseHint = false;

		if (_useHintDic.ContainsKey(useHintWordIndex) == true)
		{
			List<bool> list = _useHintDic[useHintWordIndex];

			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] == false)
				{
					List<FindWordQuestionChip> fwcList = _questionChipDic[useHintWordIndex];

					if(!fwcList[i].correct == true)
					{
						list[i] = true;
						_hintCount++;
						fwcList[i].UseHintChip();
						isUseHint = true;
						break;
					}
					else
					{
						isUseHint = false;
						break;
					}
				}
				else
				{
					if(i == list.Count-1)
					{
						isUseHint = false;
						break;
					}
				}
			}
		}

		return isUseHint; 
	}

	public void OnClickUseHint()
	{
		if(_enablePlay == true)
		{
			if(CheckUseHint())
			{
				SoundManager.PlayButtonClickSound();
				UserManager userManager = UserManager.instance;
				
				if (userManager.hintCount > 0)
				{
					Singleton<SoundManager>.instance.PlaySFX ("HINT");
					
					// Hints go round-robin: the search starts at the word after the last one
					// hinted and wraps to 0 at the end of the list.
					int nextHintWordIndex = _lastHintWordIndex + 1;
					
					if (nextHintWordIndex >= _wordList.Count)
					{
						nextHintWordIndex = 0;
					}
					
					bool isUsed = false;
					
					for(;;)
					{
						isUsed = UseHint (nextHintWordIndex);
						
						if (isUsed == true)
						{
							_lastHintWordIndex = nextHintWordIndex;
							break;
						}
						else
						{
							nextHintWordIndex++;
							
							if (nextHintWordIndex >= _wordList.Count)
							{
								nextHintWordIndex = 0;
							}
						}
					}
					
					// The updated flags are handed to UserManager with the language and stage so
					// that they can be reloaded by Create.
					userManager.UseHint ((int)_selectLanguage, _selectAllStageIndex, _useHintDic);
				}
				else
				{
					SoundManager.PlayButtonClickSound();
					// With no hints left, the shop popup opens instead.
					PopupManager.instance.ShowShopPopup();
				}
			}
		}
	}
}
