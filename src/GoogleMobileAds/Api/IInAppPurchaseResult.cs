/*
 * A completed purchase result that exposes its ProductId and a FinishPurchase step.
 */
namespace GoogleMobileAds.Api
{
	public interface IInAppPurchaseResult
	{
		string ProductId
		{
			get;
		}
		void FinishPurchase();
	}
}
