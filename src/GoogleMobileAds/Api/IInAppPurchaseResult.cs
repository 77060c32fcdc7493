namespace GoogleMobileAds.Api
{
#if UNITY_ANDROID || UNITY_IPHONE

    // IInAppPurchaseResult provides access to the product of the completed in-app purchase process.
    public interface IInAppPurchaseResult
    {
        // The product id representing the completed in-app purchase.
        string ProductId { get; }

        // Finish the completed purchase.
        void FinishPurchase();
    }

#endif
}
