/*
 * Shop and store-payment data: product and purchase records, PaymentItemData built from a store
 * SKU, and PaymentInterruptionData. PaymentInterruptionData keeps one pending payment in
 * PlayerPrefs as a single tab-joined string. OutPutData writes eight fields in a fixed order and
 * Get reads them back by the same positions, so the two methods must change together.
 */
using Calvara.Networks;
using UnityEngine;

namespace Telmerio.Network.DataType
{
	public class ShopInfo
	{
		public long gold;
		public int hanger_num;
		public int engineer_num;
	}

	public class products
	{
		public long id;
		public string product_id;
		public string store_id;
		public string name;
		public int type;
		public int category;
		public int num;
		public int payment_type;
		public double payment_value;
		public string price;
	}

	/// <summary>
	/// ストア決済の結果(サーバへの課金確認に送る)
	/// </summary>
	public class purchaseResult
	{
		public long item_id;
		public string store_id;
		public int platform;
		public string signature;
	}

	public class PaymentItemData
	{
		public string productId;
		public string title;
		public double price;
		public string formattedPrice;
		public string priceCurrencyCode;

		public static PaymentItemData Parse(GoogleSkuInfo _sku)
		{
			PaymentItemData data = new PaymentItemData();
			data.productId = _sku.productId;
			data.title = _sku.title;
			data.formattedPrice = _sku.price;
			// priceAmountMicros counts millionths of the currency unit, so 1990000 gives 1.99;
			// formattedPrice keeps the store's display text.
			data.price = _sku.priceAmountMicros / 1000000.0;
			data.priceCurrencyCode = _sku.priceCurrencyCode;
			return data;
		}
	}

	/// <summary>
	/// 決済中断データ。端末に保存し、次の起動時に未完了の決済を再開する。
	/// </summary>
	public class PaymentInterruptionData
	{
		private const string SAVE_KEY = "PaymentInterruptionData";

		public bool FinishedFlag = true;
		public products PaymentProduct = new products();
		public PaymentItemData PaymentItem = new PaymentItemData();

		public static PaymentInterruptionData Get()
		{
			PaymentInterruptionData data = new PaymentInterruptionData();
			// With nothing saved, Get returns defaults, including FinishedFlag true, so no payment
			// appears pending.
			string saved = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
			if (string.IsNullOrEmpty(saved))
			{
				return data;
			}
			// Fields are read by position, 0 to 7. A saved string with fewer than eight parts
			// throws IndexOutOfRangeException.
			string[] v = saved.Split('\t');
			data.FinishedFlag = v[0] == "1";
			long.TryParse(v[1], out data.PaymentProduct.id);
			data.PaymentProduct.store_id = v[2];
			data.PaymentProduct.name = v[3];
			data.PaymentItem.productId = v[4];
			data.PaymentItem.title = v[5];
			// Invariant culture is used both here and in OutPutData, so the decimal mark is always
			// '.' and 1.99 reads back as 1.99 on a device that uses commas.
			double.TryParse(v[6], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out data.PaymentItem.price);
			data.PaymentItem.priceCurrencyCode = v[7];
			return data;
		}

		public void OutPutData()
		{
			string[] v = {
				FinishedFlag ? "1" : "0",
				PaymentProduct.id.ToString(),
				PaymentProduct.store_id,
				PaymentProduct.name,
				PaymentItem.productId,
				PaymentItem.title,
				PaymentItem.price.ToString(System.Globalization.CultureInfo.InvariantCulture),
				PaymentItem.priceCurrencyCode,
			};
			PlayerPrefs.SetString(SAVE_KEY, string.Join("\t", v));
			PlayerPrefs.Save();
		}
	}
}
