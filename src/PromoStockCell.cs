/*
 * Shows a promotion shop row whose reward text appears only when the server reports pending
 * rewards, and claims those rewards on confirm. Both methods first run the server state check
 * coroutine and make the reward request only inside its success callback, so each request waits on
 * the check.
 */
using MILELOR.Common;
using UnityEngine;

public class PromoStockCell : MonoBehaviour {
	public UIButton adStockButton;
	public UILabel stockNameLabel;
	public UILabel installLabel;

	private StockData _stockData;

	public void SetStock(StockData stockData) {
		_stockData = stockData;
		stockNameLabel.text = string.Format(TextDocs.content(_stockData.stockName), _stockData.stockAmount);
		installLabel.text = TextDocs.content("POPUP_PROMO_REWARD_TEXT");
		// The label stays hidden until the nested check below reports Success with a count above
		// zero; any other result leaves it hidden.
		installLabel.enabled = false;
		StartCoroutine(MILELOR.Common.Singleton<BWCommonServer>.instance.CheckState((bool success) => {
			if(success) {
				StartCoroutine(MILELOR.Common.Singleton<BWCommonServer>.instance.GetRewardCheckForIGAWorks((BWCommonServer.ResultState resultState, int rewardCount) => {
					if(resultState == BWCommonServer.ResultState.Success && rewardCount > 0) {
						installLabel.enabled = true;
					}
				}));
			}
		}));
	}

	public void OnClickConfirm() {
		SoundManager.PlayButtonClickSound();
		StartCoroutine(MILELOR.Common.Singleton<BWCommonServer>.instance.CheckState((bool success) => {
			if(success) {
				// Success grants rewardCount hints through UserManager, and Fail and Error each
				// show their own popup; a failed state check shows the network popup.
				StartCoroutine(MILELOR.Common.Singleton<BWCommonServer>.instance.GetRewardListForIGAWorks((BWCommonServer.ResultState resultState, int rewardCount) => {
					switch(resultState) {
					case BWCommonServer.ResultState.Success:
						Singleton<UserManager>.instance.PromoHintReward(rewardCount);
						break;
					case BWCommonServer.ResultState.Fail:
						Singleton<PopupManager>.instance.ShowSmallOK(TextDocs.content("POPUP_PROMO_FAIL_TITLE"), TextDocs.content("POPUP_PROMO_FAIL_TEXT"), null, null);
						break;
					case BWCommonServer.ResultState.Error:
						Singleton<PopupManager>.instance.ShowSmallOK(TextDocs.content("NETWORK_CONNECT_TITLE"), TextDocs.content("NETWORK_CONNECT_TEXT"), null, null);
						break;
					}
				}));
			} else {
				Singleton<PopupManager>.instance.ShowSmallOK(TextDocs.content("NETWORK_CONNECT_TITLE"), TextDocs.content("NETWORK_CONNECT_TEXT"), null, null);
			}
		}));
	}
}
