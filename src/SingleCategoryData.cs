/*
 * Holds the single-play totals: stage count, summed score of cleared stages, and the levels kept
 * in sorted key order.
 */
using System.Collections.Generic;

public class SingleCategoryData {
	public int allStageCount;
	public int score;
	public SortedDictionary<int, SingleLevelData> levelDic;
	public SingleCategoryData() {
		allStageCount = 0;
		score = 0;
		levelDic = new SortedDictionary<int, SingleLevelData>();
	}
}
