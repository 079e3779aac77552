/*
 * Loads the shop table into StockData objects once and keeps them for the shop UI. Initialize
 * registers each normal stock's Google ID with the Android purchase manager and takes the hint
 * amounts of the ad and share rows. UpdateProduct later copies the store's localized prices into
 * those same objects, so it needs Initialize to have run first.
 */
using System.Collections.Generic;
using GameDataEditor;

public class ShopDocs : Singleton<ShopDocs> {
    const string STOCK_NAME = "stockName";
    const string STOCK_DESC = "stockDesc";
    const string STOCK_TYPE = "stockType";
    const string STOCK_KIND = "stockKind";
    const string STOCK_ORDER = "stockOrder";
    const string STOCK_AMOUNT = "stockAmount";
    const string GOOGLE_ID = "googleID";
    const string APPLE_ID = "appleID";
    const string TEMP_PRICE = "tempPrice";
    const string RECORD_PRICE = "recordPrice";
    /// <summary>
	/// The stock data list.
	/// </summary>
	private List<StockData>		_stockDataList = new List<StockData>();
    
	/// <summary>
	/// The shared hint count.
	/// </summary>
	private int					_sharedHintCount;
	/// <summary>
	/// The ad hint count.
	/// </summary>
	private int					_adHintCount;
	/// <summary>
	/// Set by the first UpdateProduct call so that prices are copied only once.
	/// </summary>
	private bool				_isUpdateProduct = false;

	public List<StockData> stockDataList {
		get {
			return _stockDataList;
		}
	}
	public int sharedHintCount {
		get {
			return _sharedHintCount;
		}
	}
	public int adHintCount {
		get {
			return _adHintCount;
		}
	}
	public bool isUpdateProduct {
		get {
			return _isUpdateProduct;
		}
	}
	/// <summary>
	/// Raises the awake event.
	/// </summary>
	void Awake() {
		DontDestroyOnLoad(this);
	}

    /// <summary>
	/// Initialize
	/// </summary>
	public void Initialize() {
		// The list doubles as the loaded flag: a second call finds rows already present and adds
		// nothing, so entries are never duplicated.
		if(_stockDataList.Count <= 0) {
			Dictionary<string, object> dic;
            GDEDataManager.GetAllDataBySchema("ShopTable", out dic);
			Dictionary<string, object>.Enumerator dicEnum = dic.GetEnumerator();
			
			while(dicEnum.MoveNext()) {
				Dictionary<string, object> row = dicEnum.Current.Value as Dictionary<string, object>;

				StockData data = new StockData();
		
				// Each TryGet fills its field through out; the two checks below turn a null ID
				// into an empty string so the later CompareTo on googleID has a string to compare.
				row.TryGetString("stockID", out data.stockID);
				row.TryGetString(STOCK_NAME, out data.stockName);
				row.TryGetString(STOCK_DESC, out data.stockDesc);
				row.TryGetInt(STOCK_TYPE, out data.stockType);
				row.TryGetInt(STOCK_KIND, out data.stockKind);
				row.TryGetInt(STOCK_ORDER, out data.stockOrder);
				row.TryGetInt(STOCK_AMOUNT, out data.stockAmount);
				row.TryGetString(GOOGLE_ID, out data.googleID);
				row.TryGetString(APPLE_ID, out data.appleID);
				row.TryGetString(TEMP_PRICE, out data.tempPrice);
				row.TryGetString(RECORD_PRICE, out data.recordPrice);

				if(data.googleID == null) { data.googleID = string.Empty;}
				if(data.appleID == null) { data.appleID = string.Empty;}

				// Only normal rows with a non-empty Google ID are registered; for ad and share
				// rows, a later row of the same type overwrites the count taken from an earlier
				// one.
				if(data.stockType == (int)StockData.Type.Normal) {
					if(data.googleID.CompareTo(string.Empty) != 0) {
						SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct(data.googleID);
					}
				} else if(data.stockType == (int)StockData.Type.AD) {
					_adHintCount = data.stockAmount;
				} else if(data.stockType == (int)StockData.Type.FB_Share) {
					_sharedHintCount = data.stockAmount;
				}

				_stockDataList.Add(data);
			}
		}
	}

	/// <summary>
	/// Update Product
	/// </summary>
	public void UpdateProduct() {
		// Later calls return at once; a normal stock whose ID yields no product details keeps its
		// current stockPrice, and its cell then shows tempPrice.
		if(_isUpdateProduct == false) {
			_isUpdateProduct = true;
			for(int i = 0; i < _stockDataList.Count; i++) {
				StockData data = _stockDataList[i];
				if(data.stockType == (int)StockData.Type.Normal) {
					GoogleProductTemplate gpt =	SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.GetProductDetails(data.googleID);
					if(gpt != null) {
						data.stockPrice = gpt.LocalizedPrice;
					}
				}
			}
		}
	}
}
