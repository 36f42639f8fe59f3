/*
 * Shows Unity Ads, including rewarded videos that report an integer result, where 1 is a finished
 * view and 0 covers everything else.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public class UnityAds : MonoBehaviourSingleton<UnityAds> {

	public enum ADSState
	{
		SUCCESS = 1,
	}

	Action<int> rewardResult;

	public void ShowAd () {
		// Check if UnityAds ready before calling Show method:
		if (Advertisement.IsReady()) {
			Advertisement.Show();
		}
	}

	public void ShowRewardedAd (Action<int> result) {
		// Kept for HandleShowResult, which runs after the ad closes.
		rewardResult = result;

		if (Advertisement.IsReady("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
		else if (result != null)
			result (0);
	}

	/// <summary>
	/// Only Finished gives the reward code; skipped and failed both give 0.
	/// </summary>
	private void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			if (rewardResult != null)
				rewardResult ((int)ADSState.SUCCESS);
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			if (rewardResult != null)
				rewardResult (0);
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			if (rewardResult != null)
				rewardResult (0);
			break;
		}
	}

}
