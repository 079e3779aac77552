/*
 * Builds a localized popup that asks the player for a rating. Each way of closing it calls
 * CheckShowAd on the given FindWord, and OK first opens the app's store rating page.
 */
using UnityEngine;

public class ReviewPopup : CommonPopup
{
    private FindWord _findWord;

    public static ReviewPopup Show(GameObject parent, GameObject prefab, FindWord findWord)
    {
        SoundManager.PlayShowPopupSound();

        ReviewPopup popup = NGUITools.AddChild(parent, prefab).GetComponent<ReviewPopup>();
        popup._findWord = findWord;
        popup.titleLabel.text = TextDocs.content("POPUP_RIVIEW_TITLE");
        popup.textLabel.text = TextDocs.content("POPUP_RIVIEW_TEXT");
        // All three handlers capture the popup itself, so they read the _findWord stored just
        // above when they run.
        popup.OnOK = () =>
        {
            AndroidNativeUtility.OpenAppRatingPage("market://details?id=com.quabevia.wordspace");
            popup._findWord.CheckShowAd();
        };
        popup.OnNo = () =>
        {
            popup._findWord.CheckShowAd();
        };
        popup.OnCancel = () =>
        {
            popup._findWord.CheckShowAd();
        };

        return popup;
    }
}
