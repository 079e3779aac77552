/*
 * Builds the single-play progress tree from the stage table and the player's highest cleared
 * stage, and moves the stage selection forward when a stage is cleared. Initialize must run before
 * ClearStage, which reads the tree through the level, stage and overall indices that callers
 * select. ClearStage writes the new clear index back to UserManager and saves, so a later
 * Initialize rebuilds the same progress.
 */
using System;
using UnityEngine;

public class SingleManager : Singleton<SingleManager> {
	private SingleCategoryData _singleData;
	private int _selectLevelIndex;
	private int _selectStageIndex;
	private int _selectAllStageIndex;

	public SingleCategoryData singleData {
		get {
			return _singleData;
		}
	}
	public int selectLevelIndex {
		get {
			return _selectLevelIndex;
		}
		set {
			_selectLevelIndex = value;
		}
	}
	public int selectStageIndex {
		get {
			return _selectStageIndex;
		}
		set {
			_selectStageIndex = value;
		}
	}
	public int selectAllStageIndex {
		get {
			return _selectAllStageIndex;
		}
		set {
			_selectAllStageIndex = value;
		}
	}
	void Awake() {
		DontDestroyOnLoad(this);
	}
	/// <summary>
	/// Initialize
	/// </summary>
	public void Initialize() {
		UserManager userManager = Singleton<UserManager>.instance;
		StageDocs stageDocs  = Singleton<StageDocs>.instance;

		_singleData = new SingleCategoryData();
		int clearAllStageIndex = userManager.clearAllStageIndex;
		int lastLevelIndex = -1;
		int tempAllStageIndex = 0;
		int tempStartStageIndex = 0;
		// Rows are read in rowKeyList order, and a level's start is reset when levelIndex changes;
		// start and end come from a running stage count, not from the row key. Example: three
		// level-1 rows followed by a level-2 row give level 1 the range 1 to 3 and level 2 a start
		// of 4.
		for(int i = 0; i < stageDocs.rowKeyList.Count; i++) {
			String rowKey = (String)stageDocs.rowKeyList[i];
			if(stageDocs.stageDataDic.ContainsKey(rowKey)) {
				StageData data = stageDocs.stageDataDic[rowKey];
				int allStageIndex = Convert.ToInt32(rowKey);
				int levelIndex = data.levelIndex;
				int stageIndex = data.stageIndex;
				int score = data.score;

				if(lastLevelIndex != levelIndex) {
					lastLevelIndex = levelIndex;
					tempStartStageIndex = tempAllStageIndex;
				}

				SingleLevelData levelData = null;
				if(_singleData.levelDic.ContainsKey(levelIndex)) {
					levelData = _singleData.levelDic[levelIndex];
				}else {
					levelData = new SingleLevelData();
					_singleData.levelDic.Add(levelIndex, levelData);
				}
				if(levelData != null) {
					levelData.levelIndex = levelIndex;
					levelData.startStageIndex = tempStartStageIndex + 1;
					tempAllStageIndex++;
					levelData.endStageIndex = tempAllStageIndex;

					SingleStageData stageData = null;
					if(levelData.stageDic.ContainsKey(stageIndex)) {
						stageData = levelData.stageDic[stageIndex];
					}else {
						stageData = new SingleStageData();
						levelData.stageDic.Add(stageIndex, stageData);
					}
					if(stageData != null) {
						stageData.allStageIndex = allStageIndex;
						stageData.stageIndex = stageIndex;
						stageData.score = score;

						// With clearAllStageIndex 4, stages 1 to 4 are cleared and opened, stage 5
						// is opened, and every later stage stays locked.
						if(allStageIndex <= clearAllStageIndex) {
							stageData.clear = true;
							stageData.opened = true;
						}else if(allStageIndex == clearAllStageIndex + 1) {
							stageData.clear = false;
							stageData.opened = true;
						}else {
							stageData.clear = false;
							stageData.opened = false;
						}
						_singleData.allStageCount++;
				

						// Here endStageIndex equals this stage's running position, so a score is
						// added only for stages at or below the clear index; a level starting past
						// the next playable stage keeps curStageIndex at -1.
						if(levelData.startStageIndex <= clearAllStageIndex + 1) {
							levelData.curStageIndex = clearAllStageIndex + 1;
							if(clearAllStageIndex >= levelData.endStageIndex) {
								_singleData.score += score;
								levelData.score += score;
							}
						}
					}
				}
			}
		}
	}
	
    /// <summary>
    /// Clear the selected stage
    /// </summary>
    /// <returns> Clear type </returns>
	public ClearType ClearStage() {
		ClearType type = ClearType.AlreadyClear;

		// The selected level and stage must exist in the tree, or the indexer throws.
		SingleLevelData levelData = _singleData.levelDic[_selectLevelIndex];
		SingleStageData stageData = levelData.stageDic[_selectStageIndex];
		if(stageData.clear == false) {
			_singleData.score += stageData.score;
			levelData.score += stageData.score;
			stageData.clear = true;
			Singleton<UserManager>.instance.clearAllStageIndex = stageData.allStageIndex;
			if(Singleton<UserManager>.instance.isFBLogin) {
				Singleton<UserManager>.instance.SubmitScoreToFacebook();
			}

			int tempLevelIndex = _selectLevelIndex;
			int tempStageIndex = _selectStageIndex + 1;
			int tempAllStageIndex = _selectAllStageIndex + 1;

			_selectStageIndex = tempStageIndex;
			_selectAllStageIndex = tempAllStageIndex;

			levelData.curStageIndex = _selectAllStageIndex;
			/// Level Clear
			if(levelData.endStageIndex < tempAllStageIndex) {
				// Reached when the next overall index lies past endStageIndex; ClearLevel gets the
				// old level index because _selectLevelIndex changes only afterwards. Example: with
				// level 1 ending at 10, clearing stage 10 gives index 11, which moves the
				// selection to level 2 stage 1, or yields AllClear if no level 2 exists.
				tempLevelIndex = tempLevelIndex + 1;
				Singleton<UserManager>.instance.ClearLevel(_selectLevelIndex);
				if(_singleData.levelDic.ContainsKey(tempLevelIndex)) {
					levelData = _singleData.levelDic[tempLevelIndex];
					_selectLevelIndex = tempLevelIndex;
					_selectStageIndex = 1;
					
					stageData = levelData.stageDic[1];
					levelData.curStageIndex = tempAllStageIndex;
					type = ClearType.LevelClear;
				}else {
					type = ClearType.AllClear;
				}
			}else {
				stageData = levelData.stageDic[_selectStageIndex];
				type = ClearType.StageClear;
			}
			Singleton<UserManager>.instance.SaveUserData();
		}else {
			// A replay adds no score and returns AlreadyClear unless it steps past the last level,
			// yet the selection still moves to the next stage as after a first clear.
			int tempLevelIndex = _selectLevelIndex;
			int tempStageIndex = _selectStageIndex + 1;
			int tempAllStageIndex = _selectAllStageIndex + 1;

			_selectStageIndex = tempStageIndex;
			_selectAllStageIndex = tempAllStageIndex;
			if(levelData.endStageIndex < tempAllStageIndex) {
				tempLevelIndex = tempLevelIndex + 1;
				if(_singleData.levelDic.ContainsKey(tempLevelIndex)) {
					levelData = _singleData.levelDic[tempLevelIndex];
					_selectLevelIndex = tempLevelIndex;
					_selectStageIndex = 1;
					stageData = levelData.stageDic[1];
				}else {
					type = ClearType.AllClear;	
				}

			}else {
				stageData = levelData.stageDic[_selectStageIndex];
			}
		}
		// On AllClear the selection indices are left one past the last stage and no stage is
		// opened.
		if(type != ClearType.AllClear) {
			// After a first clear, as after a replay, the next stage is opened.
			stageData.opened = true;
		}
		
		return type;
	}
}
