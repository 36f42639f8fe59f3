/*
 * CustomTemplate is the only native ad type, so it is also the default.
 */
namespace GoogleMobileAds.Api
{
	public enum NativeAdType
	{
		CustomTemplate
	}
}
