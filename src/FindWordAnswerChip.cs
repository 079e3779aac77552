/*
 * Shows one answer letter on a chip: a random chip sprite with a matching letter tilt,
 * per-language size or offset tweaks, and animator states for press, cancel and correct. A press
 * flag ties those states together, so cancel and correct act only after a press, and a correct
 * chip destroys itself 0.4 seconds later. FallChip moves the chip separately by tween.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FindWordAnswerChip: MonoBehaviour
{
	public UISprite chipSprite;
	public UILabel letterLabel;
	public Transform letterTransform;
	public Animator animator;

	public TileData tileData { get; set; }

	private TweenPosition _fallTween;
	private EventDelegate _fallDelegate;
	
	/// <summary>
	/// One random index picks from both this array and the rotations array, so both must keep the
	/// same length.
	/// </summary>
	private string[] _answerChipSpriteNames = new string[]{"Game_Answer_1", "Game_Answer_2", "Game_Answer_3", "Game_Answer_4"};
	private float[] _answerChipRotations = new float[]{2.325256f, -2.389526f, 1.768204f, -0.5040283f};
	private bool _isPress = false;
	
	public void SetTileData(TileData newTileData)
	{
		int spriteIndex = UnityEngine.Random.Range(0, _answerChipSpriteNames.Length);
		chipSprite.spriteName = _answerChipSpriteNames[spriteIndex];

		Quaternion q = letterLabel.transform.localRotation;
		letterLabel.transform.localRotation = Quaternion.Euler(q.x, q.y, _answerChipRotations[spriteIndex]);

		letterLabel.text = newTileData.letter;
		tileData = newTileData;
	}

	public void SetLanguage(GameConfig.SupportLanguage selectLanguage)
	{
		if (selectLanguage == GameConfig.SupportLanguage.Thai)
		{
			int setFontSize = 120;
			
			// Scales the label's current size rather than a fixed one, so 100 becomes 66, and a
			// second call would make it 43.
			setFontSize = (int)((float)letterLabel.fontSize * 0.66f);
			
			letterLabel.fontSize = setFontSize;
		}
		else if (selectLanguage == GameConfig.SupportLanguage.Chinese_S)
		{
			letterTransform.localPosition = new Vector3(0, -3, 0);
		}
		else if (selectLanguage == GameConfig.SupportLanguage.Chinese_T)
		{
			letterTransform.localPosition = new Vector3(0, -3, 0);
		}
		else if (selectLanguage == GameConfig.SupportLanguage.Russian)
		{
			letterTransform.localPosition = new Vector3(0, -2, 0);
		}
		else if (selectLanguage == GameConfig.SupportLanguage.Japanese)
		{
			letterTransform.localPosition = new Vector3(0, -1, 0);
		}
		else if (selectLanguage == GameConfig.SupportLanguage.Hindi)
		{
			int setFontSize = 120;
			
			setFontSize = (int)((float)letterLabel.fontSize * 0.76f);
			
			letterLabel.fontSize = setFontSize;
		}
	}

	/// <summary>
	/// Returns true only for the first press; later calls do nothing until CancelPressChip clears
	/// the flag.
	/// </summary>
	public bool PressChip()
	{
		if (_isPress == false)
		{
			animator.Play("Game_Answer_Press");
			_isPress = true;
			return true;
		}
		
		return false;
	}

	public void CancelPressChip()
	{
		if (_isPress == true)
		{
			animator.Play("Game_Answer_PressCancel");
			_isPress = false;
		}
	}

	public void CorrectChip()
	{		
		if (_isPress == true)
		{
			animator.Play("Game_Answer_Bingo");
			StartCoroutine(CorrectAndDestroy());
		}
	}

	// 정해진 것보다 빨리 호출되면, 정지가 되는 느낌이 있어 이동이 끊기게됨
	// 그래서 해당 느낌을 주지 않기 위해서는 Wait for seconds 를 통해 코루틴을 제어하는 방법이 제일 낫다
	private IEnumerator CorrectAndDestroy()
	{
		yield return new WaitForSeconds(0.4f);

		Destroy(gameObject);
	}

	public void FallChip(Vector3 toPosition)
	{
		//일단 생성해놨으면 지우자
		if ((_fallTween != null) && (_fallDelegate != null))
		{
			// The old finish handler is detached first, so it cannot run on the reused tween and
			// clear the references to this new fall.
			_fallTween.RemoveOnFinished(_fallDelegate); 
			_fallDelegate = null;
			_fallTween = null;
		}

		_fallTween = NGUITools.AddMissingComponent<TweenPosition>(gameObject);
		_fallTween.from = gameObject.transform.localPosition;
		_fallTween.to = toPosition;
		_fallTween.style = UITweener.Style.Once;
		_fallTween.method = UITweener.Method.BounceIn;
		_fallTween.duration = 1;
		// Because time scale is honored, the fall freezes while GameManager holds Time.timeScale
		// at 0.
		_fallTween.ignoreTimeScale = false;
		_fallTween.ResetToBeginning();
		_fallTween.PlayForward();
			
		// When the one-second fall ends, the handler removes itself and clears both fields, so the
		// next fall starts with nothing attached.
		_fallDelegate = new EventDelegate(()=>
		{
			_fallTween.RemoveOnFinished(_fallDelegate); 
			_fallDelegate = null;
			_fallTween = null;
		});
		
		_fallTween.SetOnFinished(_fallDelegate);
	
	}
}
