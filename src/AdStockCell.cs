using UnityEngine;

/// <summary>
/// Shop row that gives hints for watching an ad.
/// </summary>
public class AdStockCell : MonoBehaviour
{
	public UILabel stockNameLabel;

	private StockData _stockData;

	public void SetStock(StockData stockData)
	{
		_stockData = stockData;
		stockNameLabel.text = string.Format(TextDocs.content(_stockData.stockName), _stockData.stockAmount);
	}

	public void OnClickAd()
	{
		SoundManager.PlayButtonClickSound();

		if (InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.NetVerified)
		{
			// Leaving for the ad must not trigger the game's pause popup.
			Singleton<GameManager>.instance.exceptionPause = true;
			Singleton<CommonAdManager>.instance.ShowRewardVideo(() =>
				{
					Singleton<UserManager>.instance.AddHint(Singleton<ShopDocs>.instance.adHintCount);
				});
		}
		else
		{
			Singleton<PopupManager>.instance.ShowPurchaseOK(TextDocs.content("NETWORK_CONNECT_TITLE"), TextDocs.content("NETWORK_CONNECT_TEXT"), null, null);
		}
	}
}
