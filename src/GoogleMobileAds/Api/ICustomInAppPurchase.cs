namespace GoogleMobileAds.Api
{
#if UNITY_ANDROID || UNITY_IPHONE

    // ICustomInAppPurchase is a custom in-app purchase object from DFP.
    public interface ICustomInAppPurchase
    {
        // Product id of the object.
        string ProductId { get; }

        // Submit the resolution of the purchase (eg., success or failure) to DFP.
        void RecordResolution(PurchaseResolutionType resolution);
    }

#endif
}
