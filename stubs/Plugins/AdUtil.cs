// Stand-in for the ad SDKs (AdUtil over TTAdsMgr): ads "load" and "show" at once and are logged;
// a reward ad reports its result through the callback. A test may make an ad not ready.
using System;
using UnityEngine;

public class AdUtil
{
    static AdUtil m_Instance;
    public static AdUtil Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new AdUtil();
            }
            return m_Instance;
        }
    }

    /// <summary>Ad removal bought.</summary>
    public static bool IsBuyAd;

    public bool BannerReady = true, CubeReady = true, InterstitialReady = true, RewardReady = true;

    public void Init()
    {
        AdConst.InitAdConfig();
        TTAdsMgr.Instance.Init(AdConst.TT_AdId, AdConst.TT_AppName);
        Debug.Log("[Ad] Init app " + AdConst.APP_ID + ", vungle " + string.Join(",", AdConst.VungleAdIds));
    }

    public bool IsBannerAdReady() { return BannerReady; }
    public bool IsCubeAdReady() { return CubeReady; }
    public bool IsinterstitialReady() { return InterstitialReady; }
    public bool IsRewardAdOk() { return RewardReady; }

    public void ShowBannerAd() { Debug.Log("[Ad] banner shown " + AdConst.TT_BannerCodeID); }
    public void HiddenBottomBanner() { Debug.Log("[Ad] banner hidden"); }
    public void ShowCubeAd() { Debug.Log("[Ad] square ad shown " + AdConst.TT_CubeCodeID); }
    public void HiddenCenterBanner() { Debug.Log("[Ad] square ad hidden"); }
    public void ShowInterstitialAd() { Debug.Log("[Ad] interstitial shown " + AdConst.TT_InterteristalCodeID); }
    public void ShowInterstitialAd_WaitTime() { Debug.Log("[Ad] interstitial (after wait) shown " + AdConst.TT_InterteristalCodeID); }

    public void ShowRewardAd(Action<bool> callBack)
    {
        Debug.Log("[Ad] reward ad " + (RewardReady ? "watched" : "not ready"));
        callBack?.Invoke(RewardReady);
    }

    public void ShowRewardAd2()
    {
        Debug.Log("[Ad] reward ad 2 " + (RewardReady ? "watched" : "not ready"));
    }
}

public class TTAdsMgr
{
    static TTAdsMgr m_Instance;
    public static TTAdsMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new TTAdsMgr();
            }
            return m_Instance;
        }
    }

    public bool IsInitOk { get; private set; }

    public void Init(string appId, string appName)
    {
        IsInitOk = true;
        Debug.Log("[TTAds] Init " + appId + " " + appName);
    }
}
