// Stand-in for the store billing plugin's purchase record.
namespace Calvara.Networks
{
    public class GooglePurchase
    {
        public string purchaseToken;
    }
}
