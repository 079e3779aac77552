using UnityEngine;

/// <summary>
/// The lines of question chips; each grid holds as many words as fit in one line.
/// </summary>
public class FindWordQuestionBoard : MonoBehaviour
{
	public UIGrid[] chipTable;

	/// <summary>
	/// Arabic reads right to left, so every line lays its chips out leftwards.
	/// </summary>
	public void SetArabic()
	{
		for (int i = 0; i < chipTable.Length; i++)
		{
			chipTable[i].cellWidth = -chipTable[i].cellWidth;
		}
	}
}
