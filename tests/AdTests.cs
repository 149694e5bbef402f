/*
 * Drives the game's ads through the GameTest helpers and checks scene state and entries in the
 * shared Logs list. Logs is cleared wherever a check must see only later entries. The cases cover
 * fallback to the game's own banner and square ads, suppression after ad removal is bought or a
 * Local IAP init, the unlock ad tied to the save count, the offline warning, and LorroFen SDK
 * replies on Android only.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdTests : GameTest
{
    [Fact]
    public void BannerAndSquareFallBackToOwnAdsAndTheBannerSwapsWhenReady()
    {
        Launch();
        // With no banner ready, the own banner with sprite SelfBanner1 is expected, and a click on
        // it should log a download-page count and an OpenURL to AppConst.MoreGameURL.
        AdUtil.Instance.BannerReady = false;
        AdManager.Instance.ShowBannerAd();
        Assert.Equal("SelfBanner1", Find("SelfBannerAd").GetComponent<Image>().sprite.name);
        Click("SelfBannerAd");
        Assert.True(Logged("点击更多游戏去了下载页 {下载页1=1}") && Logged("OpenURL: " + AppConst.MoreGameURL));
        // Once the banner is ready, 3.1 seconds should be enough for the own ad to hide and the
        // real banner to show.
        AdUtil.Instance.BannerReady = true;
        Seconds(3.1f);
        Assert.False(Active("SelfBannerAd"));
        Assert.True(Logged("[Ad] banner shown"));
        AdManager.Instance.HideBannerAd();
        Assert.True(Logged("[Ad] banner hidden"));

        // The square ad falls back the same way with SelfCube1, and clicking its background
        // SelfClueBg should close both the background and the ad.
        AdUtil.Instance.CubeReady = false;
        AdManager.Instance.ShowClueAd();
        Assert.Equal("SelfCube1", Find("SelfClueAd").GetComponent<Image>().sprite.name);
        Click("SelfClueAd");
        Assert.True(Logged("{下载页1=1}"));
        Click("SelfClueBg");
        Assert.False(Active("SelfClueBg") || Active("SelfClueAd"));

        AdManager.Instance.ShowInterstitialAd();
        AdManager.Instance.ShowInterstitialAd_WaitTime();
        Assert.True(Logged("[Ad] interstitial shown") && Logged("[Ad] interstitial (after wait) shown"));
        Assert.True(AdManager.Instance.CanShowPause());
    }

    [Fact]
    public void BoughtRemovalStopsAllButForcedAndRewardAdsAndLocalTurnsThemOff()
    {
        Launch();
        // Logs.Clear runs after removal is bought, so the empty check sees only the three unforced
        // calls; a forced banner (true) still shows, and the reward callback still gets true.
        AdUtil.IsBuyAd = true;
        Logs.Clear();
        AdManager.Instance.ShowBannerAd();
        AdManager.Instance.ShowInterstitialAd();
        AdManager.Instance.ShowClueAd();
        Assert.Empty(Logs.FindAll(l => l.StartsWith("[Ad]")));
        AdManager.Instance.ShowBannerAd(true);
        Assert.True(Logged("[Ad] banner shown"));
        bool rewarded = false;
        AdManager.Instance.ShowRewardAd(ok => rewarded = ok);
        Assert.True(rewarded);

        // After Init with IAPTYPE.Local, the reward is expected even with RewardReady false, and
        // no call below may log an [Ad] line, not even the forced banner.
        NorvarioSDK.Instance.Init(null, IAPTYPE.Local, true);
        AdUtil.Instance.RewardReady = false;
        Logs.Clear();
        rewarded = false;
        AdManager.Instance.ShowRewardAd(ok => rewarded = ok);
        AdManager.Instance.ShowBannerAd(true);
        AdManager.Instance.ShowRewardAd2();
        Assert.True(rewarded);
        Assert.True(AdManager.Instance.IsRewardAdOk());
        Assert.Empty(Logs.FindAll(l => l.StartsWith("[Ad]")));
    }

    [Fact]
    public void EveryTenthSaveShowsTheUnlockAdWithinTheAllowance()
    {
        Launch();
        EnterMission(0);
        // Starting from 0, the tenth operation save should show the unlock ad, reset unLockCount
        // to 0 and leave an allowance of 4; with the allowance set to 0, twelve mission saves show
        // nothing and the count runs on to 12.
        GameDataManager.unLockCount = 0;
        for (int i = 0; i < 10; i++) GameDataManager.SaveOperationData("Op" + i);
        Assert.True(Logged("[Ad] interstitial (after wait) shown"));
        Assert.Equal(4, GameDataManager.UnLockMitiAdCount);
        Assert.Equal(0, GameDataManager.unLockCount);
        GameDataManager.UnLockMitiAdCount = 0;
        Logs.Clear();
        for (int i = 0; i < 12; i++) GameDataManager.SaveMissionData("Key" + i, "v");
        Assert.False(Logged("[Ad] interstitial"));
        Assert.Equal(12, GameDataManager.unLockCount);
    }

    [Fact]
    public void OfflineWarningOpensOnceAMissionStartedInTheDeviceLanguageAndCloses()
    {
        Launch();
        // Offline before any mission, no warning appears; after EnterMission it is expected in
        // English at scale 1.125, with the square background hidden and the pause ad refused.
        Application.internetReachability = NetworkReachability.NotReachable;
        Seconds(3.1f);
        Assert.False(Active("NoNetWorkTip"));
        EnterMission(0);
        AdManager.Instance.ShowClueAd();
        Seconds(3.1f);
        Assert.Equal("Network error", Text("NoNetWorkTip/Dialog/Title"));
        Assert.Equal("Exit", Text("NoNetWorkTip/Dialog/BtnExit/Text"));
        Assert.Equal(1.125f, Find("NoNetWorkTip/Dialog").transform.localScale.x);
        Assert.False(Active("SelfClueBg"));
        Assert.False(AdManager.Instance.CanShowPause());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Seconds(3.1f);
        Assert.False(Active("NoNetWorkTip"));

        // Changing the system language and going offline again reopens the warning in Chinese;
        // Btn_BtnExit sent to AdManager should request a quit.
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        Application.internetReachability = NetworkReachability.NotReachable;
        Seconds(3.1f);
        Assert.Equal("网络错误", Text("NoNetWorkTip/Dialog/Title"));
        Send("AdManager", "Btn_BtnExit");
        Assert.True(FrameLoop.QuitRequested);
    }

    [Fact]
    public void LorroFenRepliesReachTheCallbacksOnAndroidOnly()
    {
        // Off Android, Pay's callback is still null after two frames, and btn4 logs the not-ready
        // message.
        var demo = new GameObject("Demo").AddComponent<LorroFenDemo>();
        Application.platform = RuntimePlatform.LinuxPlayer;
        bool? paid = null;
        LorroFen_SDK.Pay("{}", (ok, text) => paid = ok);
        Frames(2);
        Assert.Null(paid);
        Assert.False(LorroFen_SDK.HasVideoAd());
        Send("Demo", "Btn_btn4");
        Assert.True(Logged("视频广告没有准备好!"));

        Application.platform = RuntimePlatform.Android;
        // On Android, each Send is followed by Frames(1) before its log is checked, and ExitSDK
        // needs two frames before its callback has run.
        if (LorroFen_SDK.lorroFenSdk == null) LorroFen_SDK.lorroFenSdk = new AndroidJavaObject("com.norvario.LorroFen.LorroFenSDK");
        Send("Demo", "Btn_btn2");
        Frames(1);
        Assert.True(Logged("\"productId\":\"1\"") && Logged("=========支付失败======unpaid"));
        Send("Demo", "Btn_btn4");
        Frames(1);
        Assert.True(Logged("视频广告加载完成!添加奖励"));
        Send("Demo", "Btn_btn1");
        Send("Demo", "Btn_btn3");
        Assert.True(Logged("[LorroFen] banner shown") && Logged("[LorroFen] interstitial shown"));
        bool exited = false;
        LorroFen_SDK.ExitSDK(() => exited = true);
        Frames(2);
        Assert.True(exited);
        Assert.True(LorroFen_SDK.HasNativeAd());
        LorroFen_SDK.ShowNativeAd();
        LorroFen_SDK.HideBanner();
        Assert.True(Logged("[LorroFen] native ad shown") && Logged("[LorroFen] banner hidden"));
    }
}
