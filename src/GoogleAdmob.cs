/*
 * Wraps Google Mobile Ads for a bottom banner and an interstitial. Start builds the interstitial
 * object and hooks its events, but loading happens only when ShowInterstitial is called.
 * ShowInterstitial sends a request, then polls until the ad is loaded and shows it, or gives up
 * after about 10 seconds; the callback runs in both cases. When an interstitial closes, it is
 * destroyed and a new one is built for the next call. Banner event handlers only log, except the
 * load handler, which shows the banner.
 */
using UnityEngine;
using System.Collections;
using System;
public class GoogleAdmob : MonoBehaviourSingleton<GoogleAdmob> {

    private GoogleMobileAds.Api.BannerView bannerView;
    private GoogleMobileAds.Api.InterstitialAd interstitial;

    /// <summary>
    /// Records that the BannerView exists and its events are hooked, so later calls only reload it.
    /// </summary>
    bool bannerInit = false;
    void Start()
    {
        RequestInterstitial();
    }

    /// <summary>
    /// The first call builds the BannerView and hooks its events; later calls reload that view.
    /// </summary>
    public void RequestBanner()
    {
        if (!bannerInit)
        {
            string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID";
            bannerView = new GoogleMobileAds.Api.BannerView(adUnitId, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Bottom);
            bannerView.OnAdLoaded += HandleAdLoaded;
            bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
            bannerView.OnAdOpening += HandleAdOpened;
            bannerView.OnAdClosed += HandleAdClosing;
            bannerView.OnAdLeavingApplication += OnAdLeavingApplication;
            bannerInit = true;

            GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
            bannerView.LoadAd(request);
        }
        else
        {
            GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
            bannerView.LoadAd(request);
        }
    }

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        // Shows the banner as soon as it loads; RequestBanner itself never calls Show.
        bannerView.Show();
        Debug.Log("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLoaded event received.");
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLoaded event received.");
    }

    public void HandleAdClosing(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLoaded event received.");
    }

    public void OnAdLeavingApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLoaded event received.");
    }

    public void ShowBanner()
    {
    }

    /// <summary>
    /// Creates a new InterstitialAd and hooks its events without loading it; Start and the close
    /// handler call this.
    /// </summary>
    public void RequestInterstitial()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID";
        interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosing;
        interstitial.OnAdLeavingApplication += OnAdLeavingApplication;
    }

    public void ShowInterstitial(Action result)
    {
        // The request registers the simulator and one more device as test devices.
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().
            AddTestDevice(GoogleMobileAds.Api.AdRequest.TestDeviceSimulator).
            AddTestDevice("TEST_DEVICE_ID").
            Build();
        
        interstitial.LoadAd(request);

        // The polling coroutine decides when to show the ad and when to give up.
        StartCoroutine(Wait(result));
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        Debug.Log("////////////////1");
    }

    public void HandleInterstitialFailedToLoad(object sender, EventArgs args)
    {
        Debug.Log("////////////////2");
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        Debug.Log("////////////////3");
    }

    public void HandleInterstitialClosing(object sender, EventArgs args)
    {
        Debug.Log("////////////////4");
        // An interstitial shows once; the next one needs a new object.
        interstitial.Destroy();
        // Without this rebuild, the next ShowInterstitial would use the destroyed object.
        RequestInterstitial();
    }

    public void OnInterstitialLeavingApplication(object sender, EventArgs args)
    {
        Debug.Log("////////////////5");
    }

    IEnumerator Wait2()
    {
        yield return new WaitForSeconds(2f);

        bannerView.Show();
    }

    /// <summary>
    /// Polls roughly every 1/60 s. The callback runs right after Show is called, not when the ad
    /// closes.
    /// </summary>
    IEnumerator Wait(Action result)
    {
        float time = Time.realtimeSinceStartup;

        while (true)
        {       
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                if (result != null)
                    result();

                yield break;
            }
            else
            {
                yield return new WaitForSeconds(0.01666f);
                // Checked after each wait, so the timeout still invokes the callback and callers
                // continue without an ad.
                if (Time.realtimeSinceStartup - time > 10f)
                {
                    if (result != null)
                        result();

                    yield break;
                }
            }
        }
    }
}
