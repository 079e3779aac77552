using UnityEngine;

/// <summary>
/// One letter of a question word; the letter stays hidden until its word is found or a hint shows it.
/// </summary>
public class FindWordQuestionChip : MonoBehaviour
{
	public UISprite chipSprite;
	public UILabel letterLabel;

	private bool _correct = false;

	public bool correct { get { return _correct; } }

	void Awake()
	{
		letterLabel.enabled = false;
	}

	public void SetLanguage(GameConfig.SupportLanguage selectLanguage)
	{
		// Thai and Hindi letters carry marks above and below, so they take a smaller font, as on the
		// answer chips.
		if (selectLanguage == GameConfig.SupportLanguage.Thai || selectLanguage == GameConfig.SupportLanguage.Hindi)
		{
			letterLabel.fontSize = (int)((float)letterLabel.fontSize * 0.7f);
		}
	}

	public void CorrectChip()
	{
		_correct = true;
		letterLabel.enabled = true;
		chipSprite.spriteName = "Game_Question_Correct";
	}

	public void UseHintChip()
	{
		letterLabel.enabled = true;
		chipSprite.spriteName = "Game_Question_Hint";
	}
}
