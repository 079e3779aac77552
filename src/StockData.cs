/// <summary>
/// One row of the shop table; stockType and stockKind hold the int values of Type and Kind.
/// </summary>
public class StockData {
	/// <summary>
	/// Type
	/// </summary>
	public enum Type {
		/// <summary>
		/// Type values double as indexes into ShopPopup.stockCellPrefabArray, so reordering them
		/// changes which prefab each row uses.
		/// </summary>
		Normal,
		AD,
		FB_Share,
		Promotion
	}
	/// <summary>
	/// Kind
	/// </summary>
	public enum Kind {
		Hint
	}
	/// <summary>
	/// The stock ID.
	/// </summary>
	public string		stockID = string.Empty;
	/// <summary>
	/// The name of the stock.
	/// </summary>
	public string		stockName = string.Empty;
	/// <summary>
	/// The stock desc.
	/// </summary>
	public string		stockDesc = string.Empty;
	/// <summary>
	/// The type of the stock.
	/// </summary>
	public int			stockType = 0;
	/// <summary>
	/// The kind of the stock.
	/// </summary>
	public int			stockKind = 0;
	/// <summary>
	/// The stock order.
	/// </summary>
	public int			stockOrder = 0;
	/// <summary>
	/// The amount of the stock.
	/// </summary>
	public int			stockAmount = 0;
	/// <summary>
	/// The google ID.
	/// </summary>
	public string		googleID = string.Empty;
	/// <summary>
	/// The apple ID.
	/// </summary>
	public string		appleID = string.Empty;
	/// <summary>
	/// The temp price.
	/// </summary>
	public string		tempPrice = string.Empty;
	/// <summary>
	/// The record price.
	/// </summary>
	public string		recordPrice = string.Empty;
	/// <summary>
	/// The price of the stock.
	/// </summary>
	public string		stockPrice = string.Empty;
}
