namespace GoogleMobileAds.Api
{
#if UNITY_ANDROID || UNITY_IPHONE

    // PurchaseResolutionType enum indicates the status of a given purchase
    // when a custom in-app purchase is clicked
    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }

#endif
}
