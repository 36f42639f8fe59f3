/*
 * Holds one flag per native ad kind; a default instance has all three set to false.
 */
namespace GoogleMobileAds.iOS
{
	public struct NativeAdTypes
	{
		public bool customTemplateAd;
		public bool appInstallAd;
		public bool contentAd;
	}
}
