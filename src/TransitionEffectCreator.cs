/*
 * Keeps at most one fade-out-in effect: creating one destroys the current effect, spawns the
 * prefab as a child, gives it the delegate and runs its coroutine here.
 */
using UnityEngine;

public class TransitionEffectCreator : Singleton<TransitionEffectCreator>
{
	public GameObject fadeOutInPrefab;
	private FadeOutIn _fadeOutIn;
	private Coroutine _fadeOutInCoroutine;

	public void DestroyAllEffect()
	{
		if (_fadeOutIn != null)
		{
			DestroyFadeOutInEffect(_fadeOutIn);
		}
	}

	#region FadeOutIn;
	public void CreateFadeOutInEffect(FadeOutIn.WorkDelegate workDelegate)
	{
		if(_fadeOutIn != null)
		{
			DestroyFadeOutInEffect(_fadeOutIn);
		}

		_fadeOutIn = NGUITools.AddChild(this.gameObject, fadeOutInPrefab).GetComponent<FadeOutIn>();
		_fadeOutIn.OnWork = workDelegate;
		_fadeOutInCoroutine = this.StartCoroutine(_fadeOutIn.ProgressEffect());
	}

	public void DestroyFadeOutInEffect(FadeOutIn fadeOutIn)
	{
		if(_fadeOutIn == fadeOutIn)
		{
			GameObject.Destroy(_fadeOutIn.gameObject);
			_fadeOutIn = null;
			// The coroutine runs on this object, not on the destroyed child, so it must be stopped
			// here.
			this.StopCoroutine(_fadeOutInCoroutine);
			_fadeOutInCoroutine = null;
		}
	}
	#endregion
}
