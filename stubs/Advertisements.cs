// Stand-in for the Unity Ads service (UnityEngine.Advertisements): always ready; a shown ad prints
// and reports that it was watched to the end, or skipped if skipNext was set.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		// The viewer skips the next shown ad.
		public static bool skipNext;

		public static bool IsReady(string placementId = null)
		{
			return true;
		}

		public static void Show(string placementId = null, ShowOptions options = null)
		{
			Debug.Log("[unity ads] " + (placementId ?? "video") + " shown");
			ShowResult result = skipNext ? ShowResult.Skipped : ShowResult.Finished;
			skipNext = false;
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
