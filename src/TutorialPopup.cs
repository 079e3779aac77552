/*
 * Runs a paged tutorial popup built on NGUI. Show instantiates the prefab under a parent and
 * scrolls the view to the requested page. Start fills every label with localized text from
 * TextDocs and starts a polling coroutine. Every 0.1 seconds, that coroutine colors the
 * page-indicator sprite that matches the centered grid child.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialPopup : BasePopup {
	public UIScrollView scrollView;
	public UIGrid grid;
	public UICenterOnChild centerOnChild;
	public UILabel tutoDescLabel;
	public UILabel tutoTitleLabel;

	public UILabel page1ContentLabel;
	public UILabel page1Word1Label;
	public UILabel page1Word2Label;
	public UILabel page1Word3Label;
	public UILabel page1Word4Label;

	public UILabel page2ContentLabel;
	public UILabel page2Word1Label;
	public UILabel page2Word2Label;
	public UILabel page2Word3Label;
	public UILabel page2Word4Label;
	public UILabel page2Word5Label;
	public UILabel page2Word6Label;

	public UILabel page3ContentLabel;

	public UILabel page4ContentLabel;

	/// <summary>
	/// Page indicators, indexed in the same order as the grid's children.
	/// </summary>
	public UISprite[] pagePosSprites;
	public Color posOnColor;
	public Color posOffColor;
	
	void Start () {

		this.tutoDescLabel.text = TextDocs.content("TUTORIAL_TITLE1_TEXT");
		this.tutoTitleLabel.text = TextDocs.content("TUTORIAL_TITLE2_TEXT");
		
		this.page1ContentLabel.text = TextDocs.content("TUTORIAL_1_TEXT");
		this.page1Word1Label.text = TextDocs.content("TUTORIAL_1_W1_TEXT");
		this.page1Word2Label.text = TextDocs.content("TUTORIAL_1_W2_TEXT");
		this.page1Word3Label.text = TextDocs.content("TUTORIAL_1_W3_TEXT");
		this.page1Word4Label.text = TextDocs.content("TUTORIAL_1_W4_TEXT");

		this.page2ContentLabel.text = TextDocs.content("TUTORIAL_2_TEXT");
		this.page2Word1Label.text = TextDocs.content("TUTORIAL_2_W1_TEXT");
		this.page2Word2Label.text = TextDocs.content("TUTORIAL_2_W2_TEXT");
		this.page2Word3Label.text = TextDocs.content("TUTORIAL_2_W3_TEXT");
		this.page2Word4Label.text = TextDocs.content("TUTORIAL_2_W4_TEXT");
		this.page2Word5Label.text = TextDocs.content("TUTORIAL_2_W5_TEXT");
		this.page2Word6Label.text = TextDocs.content("TUTORIAL_2_W6_TEXT");

		this.page3ContentLabel.text = TextDocs.content("TUTORIAL_3_TEXT");

		this.page4ContentLabel.text = TextDocs.content("TUTORIAL_4_TEXT");

		this.StartCoroutine(this.CheckPos());
		
	}

	public static TutorialPopup Show(GameObject parent, GameObject prefab, int showPage)
	{
		SoundManager.PlayShowPopupSound();
		GameObject uiRoot = NGUITools.AddChild(parent, prefab);
		
		TutorialPopup popupIns = uiRoot.GetComponent<TutorialPopup>();

		// Each page moves the horizontal drag amount by 0.33, so page 3 gives 0.99, close to the
		// right end.
		popupIns.scrollView.SetDragAmount(showPage * 0.33f, 0f, false);

		return popupIns;
	}
	
	IEnumerator CheckPos()
	{
		yield return new WaitForSeconds(0.1f);
		
		// The centered child's position in the grid picks which indicator is highlighted.
		int centerIndex = this.grid.GetIndex(this.centerOnChild.centeredObject.transform);
		
		for(int i = 0; i < this.pagePosSprites.Length; ++i)
		{
			if(i == centerIndex)
			{
				this.pagePosSprites[i].color = this.posOnColor;
			}
			else
			{
				this.pagePosSprites[i].color = this.posOffColor;
			}
		}

		// The coroutine restarts itself, so the indicators keep following the scroll for as long
		// as the popup's coroutines run.
		this.StartCoroutine(this.CheckPos());
	}
	
	public void OnClickExit()
	{
		SoundManager.PlayButtonClickSound();
		
		// Closing is left to the base popup's Hide after the click sound.
		this.Hide();
	}
}
