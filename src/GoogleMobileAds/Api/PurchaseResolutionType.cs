/*
 * Purchase outcomes passed to RecordResolution; Failure comes first, so it is the default.
 */
namespace GoogleMobileAds.Api
{
	public enum PurchaseResolutionType
	{
		Failure,
		Success,
		Cancelled,
		InvalidProduct
	}
}
