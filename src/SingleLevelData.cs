/*
 * One level's range of overall stage positions, its current position (-1 until set), its cleared
 * score, and its stages sorted by stage index.
 */
using System.Collections.Generic;

public class SingleLevelData {
	public int levelIndex;
	public int startStageIndex;
	public int endStageIndex;
	public int curStageIndex;
	public int score;

	public SortedDictionary<int, SingleStageData> stageDic;

	public SingleLevelData() {
		levelIndex = 0;
		startStageIndex = 0;
		endStageIndex = 0;
		curStageIndex = -1;
		score = 0;
		stageDic = new SortedDictionary<int, SingleStageData>();
	}
}
