/*
 * Keeps the player's coin balance and two timed reward boxes: a free box with one cooldown, and an
 * ad box whose cooldown depends on a step. Opening a box saves a timestamp in PlayerPrefs, counted
 * in seconds since a fixed UTC reference date. LoadBoxInfo compares each timestamp with the
 * current time and either marks the box ready or starts a coroutine for the remaining seconds.
 * Each countdown coroutine writes HH:MM:SS to its disabled label every 0.1 s, then flips the ready
 * flag and the labels at zero. A third coroutine measures time spent at the last step and arms a
 * return to step 0, and pause and resume stop and rebuild all three coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class GoldManager : MonoBehaviourSingleton<GoldManager> {

    /// <summary>
    /// Ready flag for the ad box; OpenAdsBox returns at once while it is false. LoadBoxInfo, the
    /// countdown and a failed ad set it true.
    /// </summary>
    private bool enableAdsGold = false;
    /// <summary>
    /// Ready flag for the free box; OpenFreeBox returns at once while it is false.
    /// </summary>
    private bool enableFreeGold = false;

    /// <summary>
    /// Free box cooldown in seconds. It is compared with the saved elapsed time in LoadBoxInfo and
    /// becomes the full countdown after each opening.
    /// </summary>
    public int freeGoldResetTime = 0;

    /// <summary>
    /// Seconds the ad box may stay at its last step before resetAdsBoxStep is set. It is measured
    /// from the timestamp saved under "AdsGoldResetTime".
    /// </summary>
    public int adsGoldResetTime = 0; // 시간지나면 초기화
    private int totalAdsGoldResetTime = 0;
    /// <summary>
    /// Cooldown in seconds for each ad box step, indexed by adsGoldBoxStep. LoadBoxInfo indexes it
    /// directly, so it must hold at least one entry.
    /// </summary>
    public int[] adsGoldStepTime; // 초기 시간으로

    [SerializeField]
    public Text freeGold_Label_Enable;
    [SerializeField]
    public Text freeGold_Label_Disable;

    [SerializeField]
    public Text AdsGold_Label_Enable;
    [SerializeField]
    public Text AdsGold_Label_Disable;

    /// <summary>
    /// Price that BuyCar checks against the balance and then deducts.
    /// </summary>
    public int carRandomBoxGoldPrice= 0;

    [SerializeField]
    private Text gold_label = null;

    /// <summary>
    /// Coin balance. Every change also rewrites gold_label and the "MyGoldValue" key.
    /// </summary>
    private int GoldPoint = 0;

    /// <summary>
    /// Whole seconds left on the free box; the countdown rewrites it on each tick.
    /// </summary>
    private int freeGoldRemainTime = 0;
    /// <summary>
    /// Whole seconds left on the ad box. The countdown coroutine reads it as its starting value.
    /// </summary>
    private int adsGoldRemainTime = 0;
    /// <summary>
    /// Index into adsGoldStepTime, saved as "AdsGoldStep". OpenAdsBox keeps it between 0 and the
    /// last index.
    /// </summary>
    private int adsGoldBoxStep = 0;
    /// <summary>
    /// Seconds counted since the step-reset clock started. LoadBoxInfo seeds it from the saved
    /// timestamp and ResetAdsBoxTime advances it.
    /// </summary>
    private int adsGoldResetElapsedTime = 0;
    /// <summary>
    /// When set, the next successful ad puts the step back to 0 instead of advancing it.
    /// </summary>
    private bool resetAdsBoxStep = false;

    /// <summary>
    /// True from the moment a rewarded ad is requested until it reports back; while set, pausing
    /// and resuming the app neither stops the countdowns nor reloads the box state.
    /// </summary>
    private bool runAds = false;

    /// <summary>
    /// Coroutine handles, each stopped before a replacement starts, so each timer runs at most once
    /// through these paths.
    /// </summary>
    private Coroutine freeBox;
    private Coroutine adsBox;
    private Coroutine adsReset;

    public bool EnableAdsGold{
        get { return enableAdsGold; }
    }

    public bool EnableFreeGold
    {
        get { return enableFreeGold; }
    }

    public int GetGoldPoint
    {
        get { return GoldPoint; }
    }

    // Use this for initialization
    void Start () {
        LoadBoxInfo();
        LoadGold();
    }
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Rebuilds both boxes from saved timestamps. Start calls it, and so does resume, to restart
    /// the countdowns with whatever time passed while they were stopped.
    /// </summary>
    public void LoadBoxInfo()
    {
        // A missing key reads 0, so the elapsed time becomes the whole time since the reference
        // date and the box is ready on first run.
        int prevTime = PlayerPrefs.GetInt("FreeGoldTime", 0);
        // Whole seconds since a fixed UTC reference. The same formula is used everywhere a
        // timestamp is saved, so differences give elapsed seconds.
        int curTime = (int)(DateTime.UtcNow.Subtract(new DateTime(2017, 1, 1)).TotalSeconds);
        int elapsedTime = curTime - prevTime;

        // Example: with a cooldown of 3600 opened 1000 s ago, 2600 s remain and the countdown
        // starts from that value.
        freeGoldRemainTime = freeGoldResetTime - elapsedTime;

        if(freeGoldRemainTime <= 0)
        {
            freeGoldRemainTime = 0;
            enableFreeGold = true;
            freeGold_Label_Enable.gameObject.SetActive(true);
            freeGold_Label_Disable.gameObject.SetActive(false);
        }
        else
        {
            enableFreeGold = false;

            if (freeBox != null)
                StopCoroutine(freeBox);

            freeBox = StartCoroutine(StartFreeBoxTime());
        }

        adsGoldBoxStep = PlayerPrefs.GetInt("AdsGoldStep", 0);
        // Cleared here and set again below only if the reset period has already passed at the last
        // step.
        resetAdsBoxStep = false;
        int prevResetingTime = PlayerPrefs.GetInt("AdsGoldResetTime", 0);

        // A stored value of 0 means the reset clock was never started.
        if(prevResetingTime > 0)
        {
            // Elapsed seconds handed to ResetAdsBoxTime, which continues counting upward from this
            // value.
            adsGoldResetElapsedTime = (int)(DateTime.UtcNow.Subtract(new DateTime(2017, 1, 1)).TotalSeconds) - prevResetingTime;

            int remainResetTime = adsGoldResetTime - adsGoldResetElapsedTime;
            if (remainResetTime <= 0)
            {
                remainResetTime = 0;
                // An expired reset clock arms the reset only at the last step; at any other step
                // nothing changes.
                if (adsGoldBoxStep == (adsGoldStepTime.Length - 1))
                {
                    resetAdsBoxStep = true;
                }
            }
            else
            {
                if (adsReset != null)
                    StopCoroutine(adsReset);

                adsReset = StartCoroutine(ResetAdsBoxTime());
            }

        }

        int prevAdsTime = PlayerPrefs.GetInt("AdsGoldTime", 0);
        int nowAdsTime = (int)(DateTime.UtcNow.Subtract(new DateTime(2017, 1, 1)).TotalSeconds);
        int elapsedAdsTime = nowAdsTime - prevAdsTime;

        // Example: step times {60, 300, 900}, step 1, last ad 100 s ago gives 300 − 100 = 200 s
        // remaining.
        adsGoldRemainTime = adsGoldStepTime[adsGoldBoxStep] - elapsedAdsTime;

        if(adsGoldRemainTime <= 0)
        {
            enableAdsGold = true;
            AdsGold_Label_Enable.gameObject.SetActive(true);
            AdsGold_Label_Disable.gameObject.SetActive(false);
        }
        else
        {
            enableAdsGold = false;

            if (adsBox != null)
                StopCoroutine(adsBox);

            adsBox = StartCoroutine(StartAdsBoxTime());
        }
    }

    /// <summary>
    /// Grants a random amount when ready, saves the opening time and restarts the cooldown from its
    /// full length.
    /// </summary>
    public void OpenFreeBox()
    {
        if (!enableFreeGold)
            return;

        // Cleared before anything else, so a second call made before the cooldown restarts returns
        // without granting coins.
        enableFreeGold = false;

        // With int arguments Random.Range excludes the maximum, so the reward runs from
        // minGoldFree to maxGoldFree − 1.
        int point = UnityEngine.Random.Range(MonoBehaviourSingleton<GameConfig>.instance.minGoldFree, MonoBehaviourSingleton<GameConfig>.instance.maxGoldFree);
        AddGold(point);


        int curTime = (int)(DateTime.UtcNow.Subtract(new DateTime(2017, 1, 1)).TotalSeconds);
        // Saved so LoadBoxInfo can work out the remaining time after a restart or a resume.
        PlayerPrefs.SetInt("FreeGoldTime", curTime);

        // The countdown reads this field once when it starts, so it must be set before
        // StartCoroutine.
        freeGoldRemainTime = freeGoldResetTime;

        if (freeBox != null)
            StopCoroutine(freeBox);

        freeBox = StartCoroutine(StartFreeBoxTime());

        MonoBehaviourSingleton<GameManager>.instance.AddGoldEffect(point);
        MonoBehaviourSingleton<GameManager>.instance.SetGoldBoxInfo();
    }

    /// <summary>
    /// Counts freeGoldRemainTime down to zero using real elapsed time, updates the label and
    /// re-enables the box at the end.
    /// </summary>
    IEnumerator StartFreeBoxTime()
    {
        float prevTime = Time.realtimeSinceStartup;
        float remainTime = freeGoldRemainTime;

        freeGold_Label_Enable.gameObject.SetActive(false);
        freeGold_Label_Disable.gameObject.SetActive(true);

        // 알림 등록
        MonoBehaviourSingleton<GameManager>.instance.SendNotification((int)GameManager.NotificationID.FREEBOX, (int)remainTime);

        string remainTimeStr = string.Empty;

        while (true)
        {
            // Subtracts the real time since the previous tick instead of a fixed 0.1, because the
            // wait can run longer than requested.
            remainTime -= (Time.realtimeSinceStartup - prevTime);

            // Truncated to whole seconds; for example, 59.7 left shows as 59.
            freeGoldRemainTime = (int)remainTime;

            // Example: 3725 s gives 1 hour, 2 minutes and 5 seconds, shown as 01:02:05.
            int hour = (freeGoldRemainTime) / 3600;
            int min = (freeGoldRemainTime) % 3600 / 60;
            int sec = (freeGoldRemainTime) % 60;


            remainTimeStr = string.Empty;


            // Pads each field to two digits; hours of 100 or more print all their digits.
            if (hour < 10)
                remainTimeStr += "0" + hour;
            else
                remainTimeStr += hour;

            remainTimeStr += ":";


            if (min < 10)
                remainTimeStr += "0" + min;
            else
                remainTimeStr += min;

            remainTimeStr += ":";

            if (sec < 10)
                remainTimeStr += "0" + sec;
            else
                remainTimeStr += sec;


            freeGold_Label_Disable.text = remainTimeStr;


            // Checked after the label update, so a timer that starts at zero or below ends on its
            // first tick.
            if (freeGoldRemainTime <= 0)
            {
                freeGoldRemainTime = 0;
                enableFreeGold = true;
                freeGold_Label_Enable.gameObject.SetActive(true);
                freeGold_Label_Disable.gameObject.SetActive(false);
                yield break;
            }

            prevTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Returns raw whole seconds as a number string, not the HH:MM:SS form.
    /// </summary>
    public string GetFreeGoldRemainTime()
    {
        return freeGoldRemainTime.ToString();
    }

    /// <summary>
    /// The flag is cleared before the ad plays so repeated taps do nothing. Only a SUCCESS result
    /// grants coins or changes the step; any other result makes the box ready again.
    /// </summary>
    public void OpenAdsBox()
    {
        if (!enableAdsGold)
            return;

        enableAdsGold = false;
        // Keeps pause and resume from stopping the timers or reloading box state while the ad is
        // on screen.
        runAds = true;
        MonoBehaviourSingleton<UnityAds>.instance.ShowRewardedAd((int result) =>
        {
            if(result == (int)UnityAds.ADSState.SUCCESS)
            {
                runAds = false;
                // The maximum is excluded here as well, so the reward runs from minGoldAds to
                // maxGoldAds − 1.
                int point = UnityEngine.Random.Range(MonoBehaviourSingleton<GameConfig>.instance.minGoldAds, MonoBehaviourSingleton<GameConfig>.instance.maxGoldAds);
                AddGold(point);

                // An armed reset takes priority: the step returns to 0 and the flag is consumed.
                if (resetAdsBoxStep)
                {
                    adsGoldBoxStep = 0;
                    resetAdsBoxStep = false;
                }
                else
                {
                    adsGoldBoxStep++;
                    // 3단계가되면 리셋시작 
                    if (adsGoldBoxStep == (adsGoldStepTime.Length - 1))
                    {
                        // Reaching the last step saves a new reset timestamp and restarts the
                        // upward count from 0.
                        int curResetTime = (int)(DateTime.UtcNow.Subtract(new DateTime(2017, 1, 1)).TotalSeconds);
                        PlayerPrefs.SetInt("AdsGoldResetTime", curResetTime);
                        adsGoldResetElapsedTime = 0;

                        if (adsReset != null)
                            StopCoroutine(adsReset);

                        adsReset = StartCoroutine(ResetAdsBoxTime());
                    }
                    else if (adsGoldBoxStep == adsGoldStepTime.Length)
                    {
                        // Already at the last step: the increment is undone, so the step stays put
                        // and the reset clock is not restarted. Example with three steps: 2
                        // becomes 3, then goes back to 2.
                        adsGoldBoxStep--;
                    }
                }

                // Step and timestamp are saved together, so LoadBoxInfo can work out the cooldown
                // for the new step.
                PlayerPrefs.SetInt("AdsGoldStep", adsGoldBoxStep);

                int curTime = (int)(DateTime.UtcNow.Subtract(new DateTime(2017, 1, 1)).TotalSeconds);
                PlayerPrefs.SetInt("AdsGoldTime", curTime);

                // Full cooldown for the new step; with {60, 300, 900}, the first success moves to
                // step 1 and waits 300 s.
                adsGoldRemainTime = adsGoldStepTime[adsGoldBoxStep];

                if (adsBox != null)
                    StopCoroutine(adsBox);

                adsBox = StartCoroutine(StartAdsBoxTime());

                MonoBehaviourSingleton<GameManager>.instance.AddGoldEffect(point);
                MonoBehaviourSingleton<GameManager>.instance.SetGoldBoxInfo();
            }
            else
            {
                runAds = false;
                // Failure or skip re-enables the box without saving anything, so the step and
                // timers stay unchanged.
                enableAdsGold = true;
            }
        });
    }

    /// <summary>
    /// Ad box countdown, using the same real-time ticking and formatting as the free box but
    /// without scheduling a notification.
    /// </summary>
    IEnumerator StartAdsBoxTime()
    {
        float prevTime = Time.realtimeSinceStartup;
        float remainTime = adsGoldRemainTime;

        AdsGold_Label_Enable.gameObject.SetActive(false);
        AdsGold_Label_Disable.gameObject.SetActive(true);

        string remainTimeStr = string.Empty;

        while (true)
        {
            remainTime -= (Time.realtimeSinceStartup - prevTime);


            adsGoldRemainTime = (int)remainTime;

            int hour = adsGoldRemainTime / 3600;
            int min = adsGoldRemainTime % 3600 / 60;
            int sec = adsGoldRemainTime % 60;


            remainTimeStr = string.Empty;

            if (hour < 10)
                remainTimeStr += "0" + hour;
            else
                remainTimeStr += hour;

            remainTimeStr += ":";

            if (min < 10)
                remainTimeStr += "0" + min;
            else
                remainTimeStr += min;

            remainTimeStr += ":";

            if (sec < 10)
                remainTimeStr += "0" + sec;
            else
                remainTimeStr += sec;


            AdsGold_Label_Disable.text = remainTimeStr;


            // Zero or below ends the coroutine and makes the ad box openable again.
            if (adsGoldRemainTime <= 0)
            {

                adsGoldRemainTime = 0;
                AdsGold_Label_Enable.gameObject.SetActive(true);
                AdsGold_Label_Disable.gameObject.SetActive(false);
                enableAdsGold = true;
                yield break;
            }

            prevTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Whole seconds left on the ad box as a plain number string.
    /// </summary>
    public string GetAdsGoldRemainTime()
    {
        return adsGoldRemainTime.ToString();
    }

    /// <summary>
    /// Counts upward from adsGoldResetElapsedTime and arms the step reset once the count passes
    /// adsGoldResetTime.
    /// </summary>
    IEnumerator ResetAdsBoxTime()
    {
        float prevTime = Time.realtimeSinceStartup;
        float remainTime = adsGoldResetElapsedTime;

        while (true)
        {
            remainTime += (Time.realtimeSinceStartup - prevTime);

            adsGoldResetElapsedTime =((int)remainTime);

            // Strictly greater: with a reset time of 600, the reset is armed at 601 s, not at 600.
            if (adsGoldResetElapsedTime > adsGoldResetTime)
            {
                resetAdsBoxStep = true;
                yield break;
            }

            prevTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Adds without any bounds check, then refreshes the label and saves the balance.
    /// </summary>
    public void AddGold(int point)
    {
        GoldPoint += point;
        gold_label.text = GoldPoint.ToString();
        PlayerPrefs.SetInt("MyGoldValue", GoldPoint);
    }

    public void LoadGold()
    {
        // A missing key reads 0, so a new player starts with no coins.
        GoldPoint = PlayerPrefs.GetInt("MyGoldValue", 0);
        gold_label.text = GoldPoint.ToString();
    }

    /// <summary>
    /// Subtracts unconditionally, so the balance can drop below zero unless the caller checks
    /// first, as BuyCar does.
    /// </summary>
    public void UseGold(int point)
    {
        GoldPoint -= point;
        gold_label.text = GoldPoint.ToString();
        PlayerPrefs.SetInt("MyGoldValue", GoldPoint);
    }

    public bool BuyCar()
    {
        // An equal balance is enough to buy: with 100 coins and a price of 100, the balance
        // becomes 0 and the method returns true.
        if (GoldPoint < carRandomBoxGoldPrice)
            return false;
        else
        {
            UseGold(carRandomBoxGoldPrice);
            return true;
        }
    }

    /// <summary>
    /// The countdowns only measure time while the app runs, so they stop on pause. On resume
    /// LoadBoxInfo rebuilds them from the saved timestamps. While a rewarded ad runs they keep
    /// running, as resume does not rebuild them then.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        // Stops only the three coroutines; saved timestamps stay as they are, so nothing is lost.
        if(pause && !runAds)
        {
            if (freeBox != null)
            {
                StopCoroutine(freeBox);
            }
            if (adsBox!= null)
            {
                StopCoroutine(adsBox);
            }
            if (adsReset != null)
            {
                StopCoroutine(adsReset);
            }

        }
        else
        {
            // Reached on resume, and also on a pause during an ad, where this check prevents a
            // reload.
            if (!runAds)
                LoadBoxInfo();
        }
    }
}
