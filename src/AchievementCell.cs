/*
 * Shows one achievement's localized name and its locked or unlocked state on two labels.
 */
using UnityEngine;

public class AchievementCell : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel stateLabel;

	public void SetAchievement(AchievementData data)
	{
		nameLabel.text = TextDocs.content(data.name);
		stateLabel.text = TextDocs.content(data.unlocked ? "ACHIEVEMENT_UNLOCKED_TEXT" : "ACHIEVEMENT_LOCKED_TEXT");
	}
}
