// Stand-in for the SDK's missing Misc part, with the member ShopVo.cs sends with a purchase receipt.
namespace GCSDKUnity
{
    public static class Misc
    {
        public enum AfterPaymentType
        {
            POP_JCOM_STOREURL
        }
    }
}
