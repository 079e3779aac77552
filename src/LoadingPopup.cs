/*
 * Shows a localized loading text and lets callers show, hide or query the popup by toggling its
 * GameObject's active state.
 */
using UnityEngine;

public class LoadingPopup : MonoBehaviour
{
    public UILabel loadingLabel;

    void Start()
    {
        loadingLabel.text = TextDocs.content("LOADING_TEXT");
    }

    public void Show()
    {
        NGUITools.SetActive(gameObject, true);
    }

    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }

    public bool IsShow()
    {
        return NGUITools.GetActive(gameObject);
    }
}
