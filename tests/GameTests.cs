// One test for each thing the game does, played through the player's scene as a person would.
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Reads the singleton at each use instead of keeping it, so every test that starts the game
	/// again reaches the instance that is current at that time.
	/// </summary>
	static GameManager Game { get { return MonoBehaviourSingleton<GameManager>.instance; } }

	[Fact]
	public void BootSignsInWaitsForTheBannerThenShowsTheMainScreen()
	{
		PlayerPrefs.DeleteAll();
		// The best score is seeded after the wipe, and Start is told to keep prefs, because Start
		// without keepPrefs would delete it before the scene loads.
		PlayerPrefs.SetInt("MaxScoreInfo", 42);
		Play.Start(keepPrefs: true);
		// Ten seconds is far longer than the 3.5 that ToMain waits, so the loading screen still
		// being up here shows the main screen waits for the banner to be closed, not for a timer.
		Frames.Run(10f);
		Assert.Contains("signed in", Play.log.ToString());
		Assert.True(Play.Shown("UI_mainLoading") && Play.Shown("btn_BannerClose"));
		Assert.True(Scene.Click("btn_BannerClose"));
		Frames.Run(6f);
		Assert.False(Play.Shown("UI_mainLoading") || Play.Shown("BannerSystem"));
		Assert.True(Play.Shown("UI_Main") && Play.Shown("UI_mainLogo") && Play.Shown("btn_start"));
		Assert.Equal("42", Play.Text("label_MaxScore"));
		Assert.Equal("Patrol", Scene.PlayerCar().CarName);
		Assert.Contains("[speaker] BGM_Road_", Play.log.ToString());
	}

	[Fact]
	public void StartBuildsTheRoadAndSendsCarsInStages()
	{
		// Loading the run under German culture, where the decimal mark is a comma, checks that the
		// config still reads 0.3. The culture is set back right after ToRun, so only the loading
		// runs under it.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Play.ToRun();
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Assert.Equal(0.3f, MonoBehaviourSingleton<GameConfig>.instance.DropTable2[0].ball_diameter);
		Assert.True(Play.Shown("UI_InGame") && !Play.Shown("UI_Main"));
		Assert.Equal("0", Play.Text("label_Score"));
		Assert.Equal("3", Play.Text("label_Heart"));
		// BGList is not public, so it is read by reflection through Play.Field.
		Assert.Equal(6, Play.Field<System.Collections.Generic.List<GameObject>>(MonoBehaviourSingleton<BGManager>.instance, "BGList").Count);
		Assert.True(Scene.PlayerCar().part_dust.gameObject.activeSelf);
		Assert.True(Play.Until(() => UnityEngine.Object.FindObjectsOfType<EnemyCar>().Length > 0, 3f));
		// The first oncoming car is expected at z 30, compared after rounding to whole units.
		Assert.Equal(30f, UnityEngine.Object.FindObjectsOfType<EnemyCar>()[0].transform.position.z, 0);
		// Aim(0f) is called before every frame, so each passing car is met with the bumper's core.
		// Eleven seconds allow at most 660 frames to reach step 1.
		Assert.True(Play.Until(() => Play.Text("label_Step") == "1", 11f, () => Play.Aim(0f)));
	}

	[Fact]
	public void DraggingSteersTheCarWithinItsBounds()
	{
		Play.ToRun();
		Input.mousePosition = new Vector3(540f, 500f, 0f);
		// Holding the button for one frame at x 540 gives the point the drag is measured from.
		// Moving to 702 then gives 162 pixels, which is expected to put the car at x 1.
		Input.SetMouseButton(0, true);
		Frames.Step();
		Input.mousePosition = new Vector3(702f, 500f, 0f);
		Frames.Step();
		Assert.Equal(1f, Scene.PlayerCar().transform.position.x, 2);
		// A drag far past either edge must stop the car at x 2 on the right and x -2 on the left.
		Input.mousePosition = new Vector3(2000f, 500f, 0f);
		Frames.Step();
		Assert.Equal(2f, Scene.PlayerCar().transform.position.x, 3);
		Input.mousePosition = new Vector3(-2000f, 500f, 0f);
		Frames.Step();
		Assert.Equal(-2f, Scene.PlayerCar().transform.position.x, 3);
	}

	[Fact]
	public void CoreHitsInARowGrowTheCarAndAPlainHitShrinksIt()
	{
		Play.ToRun();
		// Prefs are wiped by ToRun, so the first point is a new best score at once, which shows
		// the new score label and raises the best score to 1.
		Assert.True(Play.Until(() => Play.Text("label_Score") == "1", 10f, () => Play.Aim(0f)));
		Assert.True(Play.Shown("label_NewScore"));
		Assert.Equal("1", Play.Text("label_MaxScore"));
		Assert.Contains("[speaker] SE_Crash_", Play.log.ToString());
		Assert.True(Game.mainCamera.camera.GetComponent<Animation>().IsPlaying("Camera_Critical_01"));
		// Three core hits in a row must show the critical label and grow the car from 0.3 to 0.35.
		Assert.True(Play.Until(() => Play.Text("label_Score") == "3", 10f, () => Play.Aim(0f)));
		Assert.True(Play.Shown("label_Criticalevent"));
		Assert.Equal(0.35f, Scene.PlayerCar().transform.localScale.x, 3);
		// Offset 0.5 meets the car with the bumper alone, and that plain hit must bring the car
		// back to 0.3.
		Assert.True(Play.Until(() => Play.Text("label_Score") == "4", 10f, () => Play.Aim(0.5f)));
		Assert.Equal(0.3f, Scene.PlayerCar().transform.localScale.x, 3);
		// Thirty seconds give at most 1800 frames to reach a score of 10, which must have earned
		// gold and logged the achievement.
		Assert.True(Play.Until(() => Play.Text("label_Score") == "10", 30f, () => Play.Aim(0f)));
		Assert.True(MonoBehaviourSingleton<GoldManager>.instance.GetGoldPoint > 0);
		Assert.Contains("ACHIEVEMENT_SCORE_10_ID", Play.log.ToString());
	}

	[Fact]
	public void MissedCarsCostHeartsUntilTheResultScreen()
	{
		PlayerPrefs.DeleteAll();
		// A count of 4 kept through keepPrefs becomes 5 after this game, which is what makes the
		// game-5 achievement appear.
		PlayerPrefs.SetInt("PlayGameCount", 4);
		Play.ToRun(keepPrefs: true);
		MonoBehaviourSingleton<GameConfig>.instance.ShowGameEndAds = 100;
		// Ten units to the side is well past the drag bounds of ±2, so no car is hit and each car
		// that passes costs a heart.
		Scene.PlayerCar().transform.position = new Vector3(10f, 0f, 0f);
		Assert.True(Play.Until(() => Play.Text("label_Heart") == "2", 10f));
		Assert.True(Play.Until(() => Play.Text("label_ResultScore") == "Game Over\n0", 10f));
		Assert.True(Play.Until(() => Play.Shown("btn_restart"), 10f));
		Assert.True(Play.Shown("btn_FreeGold") && Play.Shown("btn_AdsGold") && Play.Shown("btn_BuyCar"));
		Assert.Equal(5, PlayerPrefs.GetInt("PlayGameCount", 0));
		string log = Play.log.ToString();
		Assert.Contains("score 0 to LEADERBOARD_ID", log);
		Assert.Contains("ACHIEVEMENT_GAME_5_ID", log);
		Assert.Contains("interstitial", log);
		Assert.Contains("[admob] banner", log);
		// The log is only replaced by Play.Start, so after a restart by click it holds both games.
		// Splitting it into three pieces means the interstitial line appears exactly twice.
		Scene.Click("btn_restart");
		Frames.Run(1f);
		Play.MissAll();
		Assert.Equal(3, Play.log.ToString().Split("[admob] interstitial").Length);
	}

	[Fact]
	public void RestartPlaysAgainFromTheResultScreen()
	{
		Play.ToResult();
		Assert.True(Scene.Click("btn_restart"));
		Frames.Run(1f);
		Assert.False(Play.Shown("UI_Result"));
		// Hearts and score must go back to 3 and 0, and the next miss must take a heart again, so
		// the run really starts over rather than only its labels.
		Assert.Equal("3", Play.Text("label_Heart"));
		Assert.Equal("0", Play.Text("label_Score"));
		Assert.True(Play.Until(() => Play.Text("label_Heart") == "2", 10f));
	}

	[Fact]
	public void TheFreeGoldBoxGivesGoldThenCountsDownAcrossStarts()
	{
		Play.ToResult();
		Assert.True(Scene.Click("btn_FreeGold"));
		int gold = MonoBehaviourSingleton<GoldManager>.instance.GetGoldPoint;
		// Random is seeded with 7 in Play.Start, so this amount does not change between runs.
		Assert.InRange(gold, 50, 150);
		Assert.Equal(gold.ToString(), Play.Text("label_GetGold"));
		Assert.Contains("[notification] 0 in 1800 s", Play.log.ToString());
		Frames.Run(4f);
		Assert.True(Play.Shown("label_FreeGold_Disable"));
		// The notification asks for 1800 s, which is 30 minutes. After 4 seconds, 30:00 less 4 s
		// is 29:56, so the label starts with 00:29:5.
		Assert.StartsWith("00:29:5", Play.Text("label_FreeGold_Disable"));
		Scene.Click("btn_FreeGold");
		Assert.Equal(gold, MonoBehaviourSingleton<GoldManager>.instance.GetGoldPoint);
		// The new start keeps prefs, so the running countdown and the gold must survive it. The
		// wider prefix 00:29: leaves room for the 9.5 seconds that ToMain runs.
		Play.ToMain(keepPrefs: true);
		Assert.False(MonoBehaviourSingleton<GoldManager>.instance.EnableFreeGold);
		Assert.StartsWith("00:29:", Play.Text("label_FreeGold_Disable"));
		Assert.Equal(gold.ToString(), Play.Text("label_Gold"));
	}

	[Fact]
	public void TheAdsGoldBoxGivesGoldAfterTheAdAndStepsItsCooldown()
	{
		Play.ToResult();
		// The ad is skipped once, so the first click gives no gold and leaves the box enabled for
		// the second click.
		UnityEngine.Advertisements.Advertisement.skipNext = true;
		Scene.Click("btn_AdsGold");
		Assert.Equal(0, MonoBehaviourSingleton<GoldManager>.instance.GetGoldPoint);
		Assert.True(MonoBehaviourSingleton<GoldManager>.instance.EnableAdsGold);
		Assert.True(Scene.Click("btn_AdsGold"));
		Assert.Contains("[unity ads] rewardedVideo shown", Play.log.ToString());
		Assert.InRange(MonoBehaviourSingleton<GoldManager>.instance.GetGoldPoint, 100, 300);
		Assert.Equal(1, PlayerPrefs.GetInt("AdsGoldStep", 0));
		Frames.Run(4f);
		// After the first rewarded ad, the step is 1 and the countdown shows 04:56 after 4
		// seconds, which means a five-minute cooldown.
		Assert.StartsWith("00:04:5", Play.Text("label_AdsGold_Disable"));
		Play.ToMain(keepPrefs: true);
		Assert.False(MonoBehaviourSingleton<GoldManager>.instance.EnableAdsGold);
		Assert.StartsWith("00:04:", Play.Text("label_AdsGold_Disable"));
	}

	[Fact]
	public void TheInventoryBrowsesAndSelectsAnOwnedCar()
	{
		PlayerPrefs.DeleteAll();
		// The saved list names car 2 as the only owned car, so the other cars, such as car 3, are
		// drawn with the black material.
		PlayerPrefs.SetString("MyBuyCarList", "2&");
		Play.ToMain(keepPrefs: true);
		Assert.True(Scene.Click("btn_Inven"));
		Frames.Run(1f);
		Assert.True(Play.Shown("UI_Inven") && !Play.Shown("UI_Main"));
		Assert.Equal("Patrol", Play.Text("label_InvenCarName"));
		MyCar[] cars = Scene.Get("CarController").GetComponentsInChildren<MyCar>();
		Assert.Same(MonoBehaviourSingleton<MyCarManager>.instance.blackMat, cars[3].renderer.material);
		Assert.NotSame(MonoBehaviourSingleton<MyCarManager>.instance.blackMat, cars[2].renderer.material);
		Input.mousePosition = new Vector3(540f, 500f, 0f);
		Input.SetMouseButton(0, true);
		Frames.Step();
		// A 70-pixel drag to the left, followed by letting go, browses from Patrol to Interceptor,
		// which is car 2. The car being shown is expected at scale 1.5.
		Input.mousePosition = new Vector3(470f, 500f, 0f);
		Frames.Step();
		Input.SetMouseButton(0, false);
		Frames.Run(1f);
		Assert.Equal("Interceptor", Play.Text("label_InvenCarName"));
		Assert.Equal(1.5f, cars[2].transform.localScale.x, 3);
		Assert.True(Scene.Click("btn_Select"));
		Frames.Run(1f);
		Assert.True(Play.Shown("UI_Main") && !Play.Shown("UI_Inven"));
		Assert.Equal("Interceptor", Scene.PlayerCar().CarName);
		Assert.Equal(2, PlayerPrefs.GetInt("MySelectCar", 0));
	}

	[Fact]
	public void BuyingACarPaysTheBoxAndUnlocksARandomCar()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("MyGoldValue", 500);
		Play.ToResult(keepPrefs: true);
		// With exactly 500 gold, the buy button's label reads 500/500 on its enabled label. Buying
		// spends all of it and opens the box.
		Assert.Equal("Buy Car(500/500)", Play.Text("Able"));
		Assert.True(Scene.Click("btn_BuyCar"));
		Assert.Equal(0, MonoBehaviourSingleton<GoldManager>.instance.GetGoldPoint);
		Assert.True(Play.Shown("RandomBox") && !Play.Shown("UI_Result"));
		int bought = PlayerPrefs.GetInt("MySelectCar", 0);
		// The box is given 5.5 seconds to finish before the result screen comes back. Only the new
		// car is then in the saved list, and it is selected and driven.
		Frames.Run(5.5f);
		Assert.False(Play.Shown("RandomBox"));
		Assert.True(Play.Shown("UI_Result"));
		int selected = PlayerPrefs.GetInt("MySelectCar", 0);
		Assert.Equal(selected + "&", PlayerPrefs.GetString("MyBuyCarList"));
		Assert.Equal(selected, Scene.PlayerCar().CarIndex);
		Assert.Equal("Buy Car(0/500)", Play.Text("Unable"));
	}

	[Fact]
	public void TheLeaderboardAndAchievementScreensOpen()
	{
		Play.ToMain();
		Assert.True(Scene.Click("btn_Leaderboard"));
		Assert.True(Scene.Click("btn_Achievement"));
		Assert.Contains("leaderboard screen opens", Play.log.ToString());
		Assert.Contains("achievement screen opens", Play.log.ToString());
	}

	[Fact]
	public void EscapeAsksForTheExitPopupButLeavesTheInventory()
	{
		Play.ToMain();
		Scene.Click("btn_Inven");
		Frames.Run(1f);
		// The first Escape leaves the inventory and must not ask to quit. The second Escape, on
		// the main screen, must log the exit popup call.
		Input.PressKey(KeyCode.Escape);
		Frames.Run(1f);
		Assert.True(Play.Shown("UI_Main") && !Play.Shown("UI_Inven"));
		Assert.DoesNotContain("OpenExitPopup", Play.log.ToString());
		Input.PressKey(KeyCode.Escape);
		Frames.Step();
		Assert.Contains("currentActivity.OpenExitPopup(Quit Game, Do you want to quit the game ?)", Play.log.ToString());
	}

	[Fact]
	public void ScoreGoldAndCarsLastFromOneStartToTheNext()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("MyGoldValue", 500);
		Play.ToRun(keepPrefs: true);
		// Two points are scored, the game is lost, and a car is bought with the 500 seeded gold
		// plus whatever was earned. The gold is read only after the box has finished.
		Play.Until(() => Play.Text("label_Score") == "2", 10f, () => Play.Aim(0f));
		Play.MissAll();
		Scene.Click("btn_BuyCar");
		Frames.Run(5.5f);
		int gold = MonoBehaviourSingleton<GoldManager>.instance.GetGoldPoint;
		string car = Scene.PlayerCar().CarName;
		Play.ToMain(keepPrefs: true);
		Assert.Equal("2", Play.Text("label_MaxScore"));
		Assert.Equal(gold.ToString(), Play.Text("label_Gold"));
		Assert.Equal(car, Scene.PlayerCar().CarName);
		// Prefs were wiped at the beginning, so one finished game makes the count 1.
		Assert.Equal(1, PlayerPrefs.GetInt("PlayGameCount", 0));
	}

	[Fact]
	public void PauseStopsTheClocksAndResumeRebuildsThem()
	{
		Play.ToResult();
		Scene.Click("btn_FreeGold");
		Frames.Run(4f);
		Scene.Click("btn_restart");
		Frames.Run(2f);
		Frames.Pause(true);
		// Ten minutes of paused frames must not move the free-gold countdown, the step or the
		// run's timer.
		Frames.Run(600f);
		Frames.Pause(false);
		Frames.Run(0.5f);
		Assert.StartsWith("00:29:", Play.Text("label_FreeGold_Disable"));
		Assert.Equal("0", Play.Text("label_Step"));
		Assert.True(float.Parse(Play.Text("label_Time"), System.Globalization.CultureInfo.InvariantCulture) < 5f);
		// With the runAds field forced on, a pause and resume must still leave the countdown label
		// changing over the next two seconds.
		Play.SetField(MonoBehaviourSingleton<GoldManager>.instance, "runAds", true);
		Frames.Pause(true);
		Frames.Pause(false);
		string shown = Play.Text("label_FreeGold_Disable");
		Frames.Run(2f);
		Assert.NotEqual(shown, Play.Text("label_FreeGold_Disable"));
	}

	[Fact]
	public void AnOncomingCarsCoinTurnsToTheGameCamera()
	{
		Play.ToRun();
		Assert.True(Play.Until(() => UnityEngine.Object.FindObjectsOfType<CameraLookat>().Length > 0, 3f));
		Frames.Run(0.5f);
		Transform coin = UnityEngine.Object.FindObjectsOfType<CameraLookat>()[0].transform;
		// Looked at in Update, before the car's LateUpdate moves it on.
		Vector3 toCamera = Game.mainCamera.camera.transform.position - coin.position;
		// The coin's forward axis must lie within 0.02 of the unit vector that points at the
		// camera.
		Vector3 facing = coin.rotation * new Vector3(0f, 0f, 1f);
		Assert.True((facing - toCamera / toCamera.magnitude).magnitude < 0.02f);
	}
}
