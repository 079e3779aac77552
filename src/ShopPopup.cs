/*
 * Builds the shop popup: Show instantiates it under a parent and fills its table with one cell per
 * stock from ShopDocs, using the cell class that matches each stock's type. The restore and close
 * buttons forward to UserManager and to the base popup's Hide.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopPopup : BasePopup {
	public GameObject[]	stockCellPrefabArray = null;
	public UILabel popupTitleLabel;
	public UILabel closeButtonLabel;
	public UIScrollView scrollView;
	public UITable table;

	private void Initialize() {
		popupTitleLabel.text = TextDocs.content("SHOP_TITLE_TEXT");
		closeButtonLabel.text = TextDocs.content("SHOP_CLOSE_BUTTON");



		List<StockData> stockDataList = Singleton<ShopDocs>.instance.stockDataList;
		for(int i = 0; i < stockDataList.Count; i++) {
			StockData data = stockDataList[i];
			// stockType is also the index into stockCellPrefabArray, so the array must hold the
			// prefabs in Type order: Normal at 0, AD at 1, FB_Share at 2, Promotion at 3. A type
			// outside the enum gets no cell.
			switch((StockData.Type)data.stockType) {
			case StockData.Type.Normal:
				NormalStockCell normalStockCell = NGUITools.AddChild(table.gameObject, stockCellPrefabArray[data.stockType]).GetComponent<NormalStockCell>();
				normalStockCell.SetStock(data);
				break;
			case StockData.Type.AD:
				AdStockCell adStockCell = NGUITools.AddChild(table.gameObject, stockCellPrefabArray[data.stockType]).GetComponent<AdStockCell>();
				adStockCell.SetStock(data);
				break;
			case StockData.Type.FB_Share:
				FBShareStockCell fbShareStockCell = NGUITools.AddChild(table.gameObject, stockCellPrefabArray[data.stockType]).GetComponent<FBShareStockCell>();
				fbShareStockCell.SetStock(data);
				break;
			case StockData.Type.Promotion:
				// Promotion rows get a cell only when the selected language is Korean; otherwise
				// the row is skipped.
				if(Singleton<UserManager>.instance.selectLanguage == GameConfig.SupportLanguage.Korean) {
					PromoStockCell promoStockCell = NGUITools.AddChild(table.gameObject, stockCellPrefabArray[data.stockType]).GetComponent<PromoStockCell>();
					promoStockCell.SetStock(data);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Show the popup under the specified parent.
	/// </summary>
	/// <param name="parent">Parent object.</param>
	/// <param name="prefab">Popup prefab.</param>
	public static ShopPopup Show(GameObject parent, GameObject prefab) {
		SoundManager.PlayShowPopupSound();
		// Initialize runs right after the instance is added, so the cells exist before the popup
		// is returned.
		ShopPopup popup = NGUITools.AddChild(parent, prefab).GetComponent<ShopPopup>();
		popup.Initialize();
		return popup;
	}

	public void OnClickRestore() {
		SoundManager.PlayButtonClickSound();
		Singleton<UserManager>.instance.RestorePurchase();
	}

	public void OnClickClose() {
		SoundManager.PlayButtonClickSound();
		Hide();
	}
}
