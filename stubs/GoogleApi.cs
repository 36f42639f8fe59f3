// Stand-in for the Google Play services Java API types (Com.Google.Android.Gms.Common.Api) that the
// plug-in files in src/ name; nothing here calls them.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }

	public interface PendingResult<R> { }

	public class GoogleApiClient { }
}
