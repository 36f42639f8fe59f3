/*
 * Wraps Google Play Games sign-in, profile lookup, leaderboard and achievement reporting behind
 * the Unity Social API. Start activates the Play Games platform, which makes later Social calls go
 * through it, so sign-in and reporting depend on that step having run. LoginGPGS keeps one caller
 * callback in a shared field, which runs either at once or after the platform answers. The
 * reporting methods send fixed identifiers and ignore whether the report succeeded.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using System;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;

public class GooglePlayGame : MonoBehaviourSingleton<GooglePlayGame> {

	/// <summary>
	/// Callback from the latest LoginGPGS call; a newer call replaces it before an earlier sign-in
	/// has answered.
	/// </summary>
	Action login_Result;
	// Use this for initialization

	void Start () {
		InitializeGPGS ();
	}

	/// <summary>
	/// Set from the sign-in result and cleared on init or logout; it is not set when LoginGPGS
	/// finds the user already signed in.
	/// </summary>
	public bool bLogin {
		get;
		set;
	}

	public void InitializeGPGS(){
		bLogin = false;
		PlayGamesPlatform.Activate ();
	}


	public void LoginGPGS(Action result){
		login_Result = result;
		if (!Social.localUser.authenticated) {
			// The callback still runs on failure, so callers must read bLogin to learn the
			// outcome.
			Social.localUser.Authenticate (LoginCallBackGPGS);
		}else{
			if (login_Result != null)
				login_Result ();
		}
		
	}

	public void LoginCallBackGPGS(bool result){
		bLogin = result;
		Debug.Log ("LoginCallBackGPGS "+result);
		if (login_Result != null)
			login_Result ();
	}

	private void LoadScoreInfo(){

	}

	public void LogoutGPGS(){
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).SignOut ();
			bLogin = false;
		}
	}

	/// <summary>
	/// Returns null while signed out, so callers must handle a missing avatar.
	/// </summary>
	public Texture2D GetImageGPGS (){
		if (Social.localUser.authenticated) {
			return Social.localUser.image;
		}
		return null;
	}


	public string GetNameGPGS() {
		if (Social.localUser.authenticated) {
			return Social.localUser.userName;
		}
		return null;
	}

	public void ShowLeaderBoard(){
		Social.ShowLeaderboardUI ();
	}

	public void ShowAchievementUI(){
		Social.ShowAchievementsUI ();
	}

	public void SpecialShowLeaderBoard(){
	}


	public void SendBoardScore(int score) {
		Social.ReportScore (score,"LEADERBOARD_ID", (bool success) => {});

	}

	/// <summary>
	/// Only exact milestone values report anything; 100 marks the achievement fully unlocked, so 50
	/// unlocks that milestone and 51 reports nothing.
	/// </summary>
	public void SetAchievemntScore(int score) {
		if (score == 10) {
			Social.ReportProgress ("ACHIEVEMENT_SCORE_10_ID", 100, (bool success) => {});
		}
		else if (score == 50) {
			Social.ReportProgress ("ACHIEVEMENT_SCORE_50_ID", 100, (bool success) => {});
		}
		else if (score == 100) {
			Social.ReportProgress ("ACHIEVEMENT_SCORE_100_ID", 100, (bool success) => {});
		}
		else if (score == 200) {
			Social.ReportProgress ("ACHIEVEMENT_SCORE_200_ID", 100, (bool success) => {});
		}
		else if (score == 300) {
			Social.ReportProgress ("ACHIEVEMENT_SCORE_300_ID", 100, (bool success) => {});
		}
		else if (score == 500) {
			Social.ReportProgress ("ACHIEVEMENT_SCORE_500_ID", 100, (bool success) => {});
		}
		else if (score == 1000) {
			Social.ReportProgress ("ACHIEVEMENT_SCORE_1000_ID", 100, (bool success) => {});
		}
		else if (score == 2000) {
			Social.ReportProgress ("ACHIEVEMENT_SCORE_2000_ID", 100, (bool success) => {});
		}
		else if (score == 3000) {
			Social.ReportProgress ("ACHIEVEMENT_SCORE_3000_ID", 100, (bool success) => {});
		}
		else if (score == 5000) {
			Social.ReportProgress ("ACHIEVEMENT_SCORE_5000_ID", 100, (bool success) => {});
		}
	}


	/// <summary>
	/// Same exact-match rule as SetAchievemntScore, with a different set of milestones.
	/// </summary>
	public void SetAchievemntGame(int score) {
		if (score == 5) {
			Social.ReportProgress ("ACHIEVEMENT_GAME_5_ID", 100, (bool success) => {});
		}
		else if (score == 10) {
			Social.ReportProgress ("ACHIEVEMENT_GAME_10_ID", 100, (bool success) => {});
		}
		else if (score == 50) {
			Social.ReportProgress ("ACHIEVEMENT_GAME_50_ID", 100, (bool success) => {});
		}
		else if (score == 100) {
			Social.ReportProgress ("ACHIEVEMENT_GAME_100_ID", 100, (bool success) => {});
		}
		else if (score == 300) {
			Social.ReportProgress ("ACHIEVEMENT_GAME_300_ID", 100, (bool success) => {});
		}
		else if (score == 500) {
			Social.ReportProgress ("ACHIEVEMENT_GAME_500_ID", 100, (bool success) => {});
		}
		else if (score == 1000) {
			Social.ReportProgress ("ACHIEVEMENT_GAME_1000_ID", 100, (bool success) => {});
		}
	}

}
