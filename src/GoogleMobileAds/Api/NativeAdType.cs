/*
 * Native ad types; CustomTemplate is the only member and so the default.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }
}
