namespace GoogleMobileAds.Api
{
#if UNITY_ANDROID || UNITY_IPHONE

    // ICustomInAppPurchaseProcessor is a delegate called when custom in-app purchase is clicked.
    public interface ICustomInAppPurchaseProcessor
    {
        // Process the purchase.
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
#endif
}
