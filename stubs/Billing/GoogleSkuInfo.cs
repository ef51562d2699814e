// Stand-in for the store billing plugin's item details.
namespace Calvara.Networks
{
    public class GoogleSkuInfo
    {
        public string productId;
        public string title;
        public string price;
        public long priceAmountMicros;
        public string priceCurrencyCode;
    }
}
