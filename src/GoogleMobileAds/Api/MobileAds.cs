/*
 * Declares enums for native ad types and the outcomes of in-app purchase resolutions.
 */
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }

    public enum PurchaseResolutionType
    {
        Failure, Success, Cancelled, InvalidProduct
    }
}
