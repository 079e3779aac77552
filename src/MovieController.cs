/*
 * Labels the skip button from the text table, and on click plays the click sound and asks
 * StageManager to close the movie.
 */
using UnityEngine;

public class MovieController : MonoBehaviour
{
	public UILabel skipButtonLabel;

	private void Start()
	{
		skipButtonLabel.text = TextDocs.content("SKIP_BUTTON");
	}

	public void OnClickSkip()
	{
		SoundManager.PlayButtonClickSound();

		Singleton<StageManager>.instance.CloseMovie();
	}
}
