// The rules that the game rests on, grouped by the part that holds them.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests
{
	static GameManager Game { get { return MonoBehaviourSingleton<GameManager>.instance; } }
	static GoldManager Gold { get { return MonoBehaviourSingleton<GoldManager>.instance; } }

	/// <summary>
	/// The tests save timestamps as seconds counted from the same starting point the game uses.
	/// </summary>
	static int Now()
	{
		return (int)DateTime.UtcNow.Subtract(new DateTime(2017, 1, 1)).TotalSeconds;
	}

	// Watches one rewarded ad with the box made ready, as if its cooldown were over.
	static void WatchAd()
	{
		// Setting the private flag makes the ads box ready without waiting out its cooldown.
		Play.SetField(Gold, "enableAdsGold", true);
		Gold.OpenAdsBox();
	}

	[Fact]
	public void FreeBoxCooldownCountsFromTheSavedClaim()
	{
		Play.ToMain();
		PlayerPrefs.SetInt("FreeGoldTime", Now() - 1000);
		Gold.LoadBoxInfo();
		Assert.False(Gold.EnableFreeGold);
		// The claim is 1000 s old and 800 s are left (00:13:20), so the cooldown is 1800 s and it
		// has run out once the claim is 1800 s old.
		Assert.Equal("00:13:20", Play.Text("label_FreeGold_Disable"));
		PlayerPrefs.SetInt("FreeGoldTime", Now() - 1800);
		Gold.LoadBoxInfo();
		Assert.True(Gold.EnableFreeGold);
		Gold.OpenFreeBox();
		Assert.False(Gold.EnableFreeGold);
		Frames.Run(2f);
		Assert.StartsWith("00:29:5", Play.Text("label_FreeGold_Disable"));
	}

	[Fact]
	public void AdsBoxStepsAdvanceStopAtTheLastAndStartTheResetThere()
	{
		Play.ToMain();
		WatchAd();
		Assert.Equal(1, PlayerPrefs.GetInt("AdsGoldStep", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("AdsGoldResetTime", 0));
		WatchAd();
		WatchAd();
		Assert.Equal(3, PlayerPrefs.GetInt("AdsGoldStep", 0));
		// The third watch reaches the last step and saves the current time as the start of the
		// reset.
		Assert.InRange(PlayerPrefs.GetInt("AdsGoldResetTime", 0), Now() - 2, Now());
		Frames.Run(1f);
		Assert.StartsWith("00:29:5", Play.Text("label_AdsGold_Disable"));
		// Even with a reset time far in the past, a watch at step 3 leaves both the step and the
		// time as they are.
		PlayerPrefs.SetInt("AdsGoldResetTime", 5);
		WatchAd();
		Assert.Equal(3, PlayerPrefs.GetInt("AdsGoldStep", 0));
		Assert.Equal(5, PlayerPrefs.GetInt("AdsGoldResetTime", 0));
	}

	[Fact]
	public void AdsBoxGoesBackToTheFirstStepOnlyAfterTheResetTime()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("AdsGoldStep", 3);
		PlayerPrefs.SetInt("AdsGoldResetTime", Now() - 3000);
		Play.ToMain(keepPrefs: true);
		WatchAd();
		Assert.Equal(3, PlayerPrefs.GetInt("AdsGoldStep", 0));
		// After 601 s of frames, the next watch leaves the step at 0, the three after it bring it
		// to 3, and a watch 10 s later stays at 3.
		Frames.Run(601f);
		WatchAd();
		Assert.Equal(0, PlayerPrefs.GetInt("AdsGoldStep", 0));
		WatchAd();
		WatchAd();
		WatchAd();
		Assert.Equal(3, PlayerPrefs.GetInt("AdsGoldStep", 0));
		Frames.Run(10f);
		WatchAd();
		Assert.Equal(3, PlayerPrefs.GetInt("AdsGoldStep", 0));
	}

	[Fact]
	public void CriticalChainGrowsOnlyOnUnbrokenCoreHitsUpToTheTable()
	{
		Play.ToRun();
		Transform car = Scene.PlayerCar().transform;
		Game.SetCriticalScore(null);
		Game.SetCriticalScore(null);
		Game.SetScore(null);
		Game.SetCriticalScore(null);
		Game.SetCriticalScore(null);
		// Two core hits, a plain hit that breaks the chain, then two more core hits give a scale
		// of 0.3; twenty more hits stop at 0.5.
		Assert.Equal(0.3f, car.localScale.x, 3);
		for (int i = 0; i < 20; i++) Game.SetCriticalScore(null);
		Assert.Equal(0.5f, car.localScale.x, 3);
		Game.SetScore(null);
		Assert.Equal(0.45f, car.localScale.x, 3);
		Game.SetFail();
		Assert.Equal(0.4f, car.localScale.x, 3);
		Assert.Equal("2", Play.Text("label_Heart"));
	}

	[Fact]
	public void HeartsEndTheRunOnceAndTheBestScoreOnlyRises()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("MaxScoreInfo", 5);
		Play.ToMain(keepPrefs: true);
		Scene.Click("btn_start");
		Frames.Run(3f);
		Game.SetScore(null);
		Game.SetScore(null);
		Frames.Step();
		Assert.False(Play.Shown("label_NewScore"));
		Assert.Equal("5", Play.Text("label_MaxScore"));
		Game.SetFail();
		// Three fails end the run, and a fourth fail changes nothing more: the hearts stay at 0,
		// the play count is raised only once and the best score of 5 stays.
		Game.SetFail();
		Assert.True(Game.IsGameStart);
		Game.SetFail();
		Assert.False(Game.IsGameStart);
		Game.SetFail();
		Assert.Equal("0", Play.Text("label_Heart"));
		Frames.Run(7f);
		Assert.Equal(5, PlayerPrefs.GetInt("MaxScoreInfo", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("PlayGameCount", 0));
	}

	[Fact]
	public void TheSavedCarSelectionMustNameACar()
	{
		// Selections 0 and 4 both fall back to Patrol, while 3 picks Pursuit.
		foreach (int saved in new int[] { 0, 4 })
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("MySelectCar", saved);
			Play.ToMain(keepPrefs: true);
			Assert.Equal("Patrol", Scene.PlayerCar().CarName);
		}
		PlayerPrefs.SetInt("MySelectCar", 3);
		Play.ToMain(keepPrefs: true);
		Assert.Equal("Pursuit", Scene.PlayerCar().CarName);
	}

	[Fact]
	public void TheRandomBoxNeedsTheFullPriceAndOwnsEachCarOnce()
	{
		Play.ToMain();
		MyCarManager cars = MonoBehaviourSingleton<MyCarManager>.instance;
		Gold.AddGold(499);
		// With 499 gold the draw fails and costs nothing; 5000 gold then pays for exactly ten
		// draws at 500 each, yet only three different cars are owned.
		Assert.Null(cars.RandomBoxCar());
		Assert.Equal(499, Gold.GetGoldPoint);
		Gold.AddGold(5000 - 499);
		List<int> owned = new List<int>();
		for (int i = 0; i < 10; i++)
		{
			GameObject car = cars.RandomBoxCar();
			if (!owned.Contains(car.GetComponent<MyCar>().CarIndex)) owned.Add(car.GetComponent<MyCar>().CarIndex);
		}
		Assert.Equal(0, Gold.GetGoldPoint);
		Assert.Equal(3, owned.Count);
		Assert.Equal(string.Join("&", owned) + "&", PlayerPrefs.GetString("MyBuyCarList"));
	}

	[Fact]
	public void EnemyCarPoolReusesReleasedCarsAndGrowsWhenEmpty()
	{
		Play.ToMain();
		EnemyCarManager enemies = MonoBehaviourSingleton<EnemyCarManager>.instance;
		List<GameObject> taken = new List<GameObject>();
		for (int i = 0; i < 7; i++) taken.Add(enemies.GetEnemyCar());
		Assert.Equal(7, new HashSet<GameObject>(taken).Count);
		Assert.All(taken, car => Assert.True(car.activeSelf));
		enemies.ReleaseEnemyCar(taken[0]);
		Assert.False(taken[0].activeSelf);
		// Reseeding makes the draw sequence repeat, so within 20 draws the released car is handed
		// out again.
		UnityEngine.Random.InitState(7);
		GameObject again = null;
		for (int i = 0; i < 20 && again != taken[0]; i++) again = enemies.GetEnemyCar();
		Assert.Same(taken[0], again);
	}
}
