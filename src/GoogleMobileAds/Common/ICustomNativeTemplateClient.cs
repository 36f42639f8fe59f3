/*
 * Reads a custom native template ad's id, text and image bytes by asset key, and reports clicks
 * and impressions.
 */
using System.Collections.Generic;
namespace GoogleMobileAds.Common
{
	internal interface ICustomNativeTemplateClient
	{
		string GetTemplateId();
		byte[] GetImageByteArray(string key);
		List<string> GetAvailableAssetNames();
		string GetText(string key);
		void PerformClick(string assetName);
		void RecordImpression();
	}
}
