namespace GoogleMobileAds.Api
{
    // IDefaultInAppPurchaseProcessor is a delegate called when default in-app purchase is clicked.
    public interface IDefaultInAppPurchaseProcessor
    {
        // Process the completed in-app purchase.
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        // Returns true if the purchase is valid; false otherwise. For Google
        // Play, this is a JSON string consisting of the signed purchase data and
        // the signature of that data.
        bool IsValidPurchase(string sku);

        // The public key used for verifying purchases.
        string AndroidPublicKey
        {
            // Getter only: the implementing class supplies the key, and nothing here can set it.
            get;
        }
    }

}
