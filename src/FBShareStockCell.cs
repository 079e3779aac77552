/*
 * Drives one cell that offers a Facebook share and shows a formatted stock label. A click while
 * online sends a feed post. When a post succeeds, the share is recorded with the user manager and
 * the button is disabled. Start subscribes to the static posting event and OnDestroy unsubscribes,
 * so a destroyed cell gets no more results.
 */
using UnityEngine;

public class FBShareStockCell : MonoBehaviour
{
    public UIButton fbShareStockButton;
    public UILabel stockNameLabel;
    /// <summary>
    /// Set only by this cell's click, so OnPost skips posting results raised for other cells or
    /// other posts.
    /// </summary>
    private bool _isSharing;
    private StockData _stockData;

    private void Start()
    {
        SPFacebook.OnPostingCompleteAction += OnPost;
    }

    private void OnDestroy()
    {
        SPFacebook.OnPostingCompleteAction -= OnPost;
    }

    public void SetStock(StockData stockData)
    {
        _stockData = stockData;

        // Uses the localized stockName text as a format string, with stockAmount as its argument.
        stockNameLabel.text = string.Format(TextDocs.content(_stockData.stockName), _stockData.stockAmount);

        // A share that is already recorded keeps the button disabled each time the cell is filled.
        if(Singleton<UserManager>.instance.isSharePost)
        {
            fbShareStockButton.isEnabled = false;
        }
        else
        {
            fbShareStockButton.isEnabled = true;
        }
    }

    private void OnPost(FB_PostResult res)
    {
        if(_isSharing)
        {
            // Cleared before the result is checked, so a failed post also ends the pending share
            // and leaves the button enabled for a retry.
            _isSharing = false;

            if(res.IsSucceeded || res.IsPosted)
            {
                Singleton<UserManager>.instance.SharePost();

                fbShareStockButton.isEnabled = false;
            }
        }
    }

    public void OnClickShare()
    {
        SoundManager.PlayButtonClickSound();

        if(InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.NetVerified)
        {
            _isSharing = true;

            SA_Singleton<SPFacebook>.Instance.FeedShare("", "https://share.example/wordlink", TextDocs.content("FACEBOOK_LINKNAME"), TextDocs.content("FACEBOOK_LINKLOCATION"), TextDocs.content("FACEBOOK_LINKDESCRIPTION"), "https://images.example/main.jpg", "", "", "");
        }
        //네트워크 연결 안되어 있을 때
        else
        {
            // Offline, it shows a notice with no callbacks and leaves _isSharing false, so no post
            // result is handled.
            Singleton<PopupManager>.instance.ShowPurchaseOK(TextDocs.content("NETWORK_CONNECT_TITLE"), TextDocs.content("NETWORK_CONNECT_TEXT"), null, null);

            return;
        }
    }
}
