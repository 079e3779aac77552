using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the screen out, runs OnWork while it is dark, fades back in and then asks
/// TransitionEffectCreator to remove it.
/// </summary>
public class FadeOutIn : MonoBehaviour
{
	public delegate void WorkDelegate();

	public UISprite fadeSprite;
	public float fadeTime = 0.3f;
	public WorkDelegate OnWork;

	public IEnumerator ProgressEffect()
	{
		for (float time = 0f; time < fadeTime; time += Time.deltaTime)
		{
			SetAlpha(time / fadeTime);
			yield return null;
		}
		SetAlpha(1f);

		if (OnWork != null)
		{
			OnWork();
		}

		for (float time = fadeTime; time > 0f; time -= Time.deltaTime)
		{
			SetAlpha(time / fadeTime);
			yield return null;
		}
		Singleton<TransitionEffectCreator>.instance.DestroyFadeOutInEffect(this);
	}

	private void SetAlpha(float alpha)
	{
		Color color = fadeSprite.color;
		color.a = alpha;
		fadeSprite.color = color;
	}
}
