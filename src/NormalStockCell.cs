/*
 * Shows one purchasable shop row and passes a click to the purchase flow for the stock given to
 * SetStock.
 */
using UnityEngine;

public class NormalStockCell : MonoBehaviour {
	public UILabel stockNameLabel;
	public UILabel stockPriceLabel;
	/// <summary>
	/// The best line object.
	/// </summary>
	public GameObject bestLineObject;

	private StockData _stockData;

	public void SetStock(StockData stockData) {
		_stockData = stockData;
		stockNameLabel.text = string.Format(TextDocs.content(_stockData.stockName), _stockData.stockAmount);
		// An empty stockPrice means no store price was filled in, so the table's tempPrice text is
		// shown instead.
		if(_stockData.stockPrice.CompareTo(string.Empty) == 0) {
			stockPriceLabel.text = _stockData.tempPrice;
		}else {
			stockPriceLabel.text = _stockData.stockPrice;
		}
		
		if (stockData.stockID.CompareTo("3") == 0) {
			NGUITools.SetActive(bestLineObject, true);
		} else {
			NGUITools.SetActive(bestLineObject, false);
		}
	}

	public void OnClickBuy() {
		SoundManager.PlayButtonClickSound();
		// The field is null until SetStock runs, so a click before then only plays the sound.
		if(_stockData != null) {
			Singleton<UserManager>.instance.Purchase(_stockData);
		}
	}
}
