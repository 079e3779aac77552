/// <summary>
/// What clearing a stage led to; see SingleManager.ClearStage.
/// </summary>
public enum ClearType
{
	Fail,
	StageClear,
	LevelClear,
	AllClear,
	AlreadyClear
}
