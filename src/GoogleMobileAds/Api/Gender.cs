/*
 * Gender values in the ads API, with Unknown as the zero value.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
