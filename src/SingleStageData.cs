/// <summary>
/// One stage's overall and in-level indices, its score, and whether it is opened and cleared.
/// </summary>
public class SingleStageData {
	public int allStageIndex;
	public int stageIndex;
	public int score;
	public bool opened;
	public bool clear;
	public SingleStageData() {
		allStageIndex = 0;
		stageIndex = 0;
		score = 0;
		opened = false;
		clear = false;
	}
}
