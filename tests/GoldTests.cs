/*
 * Tests the store, purchases, ad and rating rewards, the one-time purchase pack, and gold-priced
 * tips and skips. Each test starts from the 3 gold a new player gets and reads results from UI
 * text, GameDataManager and the log. Purchases depend on IAPManager.Instance.AnswerPaid, which the
 * harness resets to false, so a purchase fails until the test sets it true.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GoldTests : GameTest
{
    [Fact]
    public void StoreShowsGoldItemsPricesAndThePromotionCountdown()
    {
        Launch();
        // 600 s is 18,000 frames; after that the promotion countdown is expected to start with
        // 03:5, and two more seconds must change its text.
        Seconds(600);
        Send("Window_Start", "Btn_Store");
        Assert.Equal("3", Text("Window_Store/Gold/Count"));
        Assert.Equal("Store", Text("Window_Store/Title"));
        Assert.Equal("30 gold", Text("Window_Store/Item1/TitleText"));
        Assert.Equal("6元", Text("Window_Store/Item1/MoneyText"));
        string time = Text("Window_Store/Item2/TimeText");
        Assert.StartsWith("03:5", time);
        Seconds(2);
        Assert.NotEqual(time, Text("Window_Store/Item2/TimeText"));
        // false.ToString() stores "False", which the store still treats as not bought, so Item1
        // stays.
        GameDataManager.SaveSetting("BuyGift", false.ToString());
        Send("Window_Store", "Btn_CloseWindow");
        Send("Window_Start", "Btn_Store");
        Assert.True(Active("Window_Store/Item1"));
        GameDataManager.SaveSetting("BuyGift", "1");
        GameDataManager.SaveSetting("BuyPromotion", "1");
        Send("Window_Store", "Btn_CloseWindow");
        Send("Window_Start", "Btn_Store");
        // With both flags set, Item1 and Item2 are gone but the plain gold product Item3 remains.
        Assert.False(Active("Window_Store/Item1") || Active("Window_Store/Item2"));
        Assert.True(Active("Window_Store/Item3"));
    }

    [Fact]
    public void BuyingAProductUnpaidFailsAndPaidGrantsItsGold()
    {
        Launch();
        Send("Window_Start", "Btn_Store");
        Click("Window_Store/Item3");
        // The charge request is logged before the payment answer, so it appears even for the
        // failed attempt.
        Assert.True(Logged("[TalkingData] OnChargeRequest") && Logged("商品_10金币 1 CNY 10 AiBei"));
        Assert.True(Logged("购买失败!"));
        Assert.Equal(3, GameDataManager.Gold);
        IAPManager.Instance.AnswerPaid = true;
        Send("Window_Store", "Btn_CloseWindow");
        Send("Window_Start", "Btn_Store");
        Click("Window_Store/Item3");
        // Item3 adds 10 to the starting 3.
        Assert.Equal(13, GameDataManager.Gold);
        Assert.Equal("You got 10 gold", Text("Window_CW/Content"));
        Assert.Equal("13", Text("Window_Store/Gold/Count"));
        Assert.True(Logged("[TalkingData] OnChargeSuccess"));
        Click("Window_Store/Item1");
        Assert.True(GameDataManager.GetSetttingData("BuyGift", false));
        Assert.False(Active("Window_Store/Item1"));
        Click("Window_Store/Item0");
        Assert.True(AdUtil.IsBuyAd);
        Assert.False(Active("Window_Store/RemoveAdText"));
        Assert.Equal("Ads removed", Text("FloatingText"));
        // Item1 and Item0 together take gold from 13 to 43; the purchase pack below also adds 30
        // and sets the same BuyGift flag.
        Assert.Equal(43, GameDataManager.Gold);
    }

    [Fact]
    public void FreeGoldByRewardAdWithinTheDailyLimitAndAppraiseOnce()
    {
        Launch();
        Send("Window_Start", "Btn_Store");
        Send("Window_Store", "Btn_FreeGold");
        Assert.Equal("Watch an ad for 1 gold?", Text("Window_CW/Content"));
        Send("Window_CW", "Btn_Confirm");
        // One watched ad adds 1 gold (3 → 4) and counts toward the daily AdCount.
        Assert.Equal(4, GameDataManager.Gold);
        Assert.Equal(1, GameDataManager.AdCount);
        Assert.True(Logged("看视频得金币"));
        // With no reward ad ready, the confirm is logged as cancelled and gold stays at 4.
        AdUtil.Instance.RewardReady = false;
        Send("Window_Store", "Btn_FreeGold");
        Send("Window_CW", "Btn_Confirm");
        Assert.Equal(4, GameDataManager.Gold);
        Assert.True(Logged("取消看视频"));
        // 11 is past the daily limit, so the prompt changes and no confirm is sent.
        GameDataManager.AdCount = 11;
        Send("Window_Store", "Btn_FreeGold");
        Assert.Equal("No more ads today", Text("Window_CW/Content"));

        Send("Window_Store", "Btn_Appraise");
        Send("Window_CW", "Btn_Confirm");
        Assert.True(Logged("OpenURL: " + AppConst.AppraiseURL) && Logged("评价送金币"));
        // Rating adds 1 gold once; the second confirm below leaves it at 5.
        Assert.Equal(5, GameDataManager.Gold);
        Send("Window_Store", "Btn_Appraise");
        Send("Window_CW", "Btn_Confirm");
        Assert.Equal(5, GameDataManager.Gold);
    }

    [Fact]
    public void PurchasePackOpensOnceFromTheFifthLaunchOnEntryOrPause()
    {
        // Five launches reach the threshold that LaunchTests checks for IsShowBuyOne.
        for (int i = 0; i < 5; i++) Relaunch();
        EnterMission(0);
        Assert.True(Active("Window_FirstBuy"));
        // Showing the pack resets GoInGameCount to 0, so the next StartMission does not show it
        // again.
        Assert.Equal(0, GameDataManager.GetSetttingInt("GoInGameCount", -1));
        Send("Window_FirstBuy", "Btn_CloseWindow");
        GameManager.Instance.BackToStart();
        GameManager.Instance.StartMission(0);
        Assert.False(Active("Window_FirstBuy"));

        // Set to 4 so the relaunch below counts a fifth launch again, this time with the pack
        // shown on pause instead of on entering a mission.
        GameDataManager.SaveSetting("GoInGameCount", "4");
        Relaunch();
        FrameLoop.ApplicationPause(true);
        // While the start window is open the pause does not show the pack; after that window is
        // closed, it does.
        Assert.False(Active("Window_FirstBuy"));
        Send("Window_Start", "Btn_CloseWindow");
        FrameLoop.ApplicationPause(true);
        Frames(1);
        Assert.True(Active("Window_FirstBuy"));
        Click("Window_FirstBuy/Pack");
        Assert.True(Logged("购买失败!"));
        IAPManager.Instance.AnswerPaid = true;
        Click("Window_FirstBuy/Pack");
        // The pack adds 30: 3 → 33.
        Assert.Equal(33, GameDataManager.Gold);
        Assert.True(GameDataManager.GetSetttingData("BuyGift", false));
        Assert.False(Active("Window_FirstBuy"));
    }

    [Fact]
    public void PendingPayCheckOnAndroidGrantsAProductIdReply()
    {
        Application.platform = RuntimePlatform.Android;
        // Assigned only when null, since the static field outlives each test.
        if (LorroFen_SDK.lorroFenSdk == null) LorroFen_SDK.lorroFenSdk = new AndroidJavaObject("com.norvario.LorroFen.LorroFenSDK");
        Launch();
        // Waits up to 90 frames (3 s of game time) for the launch to log its pending-payment
        // check.
        for (int i = 0; i < 90 && !Logged("[LorroFen] checkPay"); i++) Frames(1);
        Assert.True(Logged("[LorroFen] checkPay"));
        // The product id "4" is delivered to the receiver object by message name, without going
        // through the store.
        GameObject.Find("LorroFenSDK").SendMessage("onPayResultSuccess", "4");
        Frames(2);
        // Product 4 adds 70, the BuyNum HelperTests expects for it: 3 → 73.
        Assert.Equal(73, GameDataManager.Gold);
        Assert.False(Active("Window_Store"));
    }

    [Fact]
    public void BoughtTipsWindowOffersBuysAndBrowses()
    {
        Launch();
        EnterMission(0);
        Send("Window_Common", "Btn_AlreadyBuyTip");
        Assert.Equal("Bought tips", Text("Window_AlreadyBuyTip/Title"));
        Assert.True(Active("Window_AlreadyBuyTip/FirstBuyPanel"));
        // The first tip is offered in its own panel before any tip is shown.
        Assert.Equal("The first tip costs 3 gold", Text("Window_AlreadyBuyTip/FirstContent"));
        Send("Window_AlreadyBuyTip", "Btn_FirstPanelBuyTip");
        // 3 − 3 = 0.
        Assert.Equal(0, GameDataManager.Gold);
        Assert.True(Active("Window_AlreadyBuyTip/TipsPanel"));
        Assert.Equal("1_1", Text("Window_AlreadyBuyTip/PicName"));
        Assert.Equal("The broom gets the knife from under the bed", Text("Window_AlreadyBuyTip/TipText"));
        // The tip image keeps a 2:1 ratio through its fitter.
        Assert.Equal(2f, Find("Window_AlreadyBuyTip/TipImage").GetComponent<AspectRatioFitter>().aspectRatio);
        // With 0 gold the next tip cannot be bought: a confirm offers the store and the tips
        // window closes.
        Send("Window_AlreadyBuyTip", "OnBtnNextTouch");
        Assert.Equal("Not enough gold. Go to the store?", Text("Window_CW/Content"));
        Assert.False(Active("Window_AlreadyBuyTip"));

        GameDataManager.Gold = 10;
        Send("Window_Common", "Btn_AlreadyBuyTip");
        // Reopened after the first tip was bought, the window goes straight to the tips with the
        // next price, 3.
        Assert.Equal("3", Text("Window_AlreadyBuyTip/NextTipGold"));
        Send("Window_AlreadyBuyTip", "OnBtnNextTouch");
        // 10 − 3 = 7.
        Assert.Equal(7, GameDataManager.Gold);
        Assert.Equal("1_2", Text("Window_AlreadyBuyTip/PicName"));
        Send("Window_AlreadyBuyTip", "OnBtnPreTouch");
        Assert.Equal("1_1", Text("Window_AlreadyBuyTip/PicName"));
        // The back button is hidden on the first tip.
        Assert.False(Active("Window_AlreadyBuyTip/BtnPre"));
        Send("Window_AlreadyBuyTip", "Btn_GoStore");
        Assert.True(Active("Window_Store"));
        Assert.False(Active("Window_AlreadyBuyTip"));
    }

    [Fact]
    public void PictureTipsUnlockWithGoldAndOpenTheirPicture()
    {
        Launch();
        EnterMission(0);
        Send("Window_Common", "Btn_Tips");
        var tips = Window<Window_Tips>(WindowName.Window_Tips);
        // Mission 0 has two picture tips, and both start locked.
        Assert.Equal(2, tips.m_TipItemContent.childCount);
        var item = tips.m_TipItemContent.GetChild(0).GetComponent<TipItem>();
        Assert.Equal("2", item.m_CostText.text);
        Assert.Equal("Chapter 1 tip 1", item.m_NameText.text);
        Assert.True(item.m_LockGo.activeSelf);
        item.m_Button.onClick.Invoke();
        Assert.Equal("Unlock for 2 gold?", Text("Window_CW/Content"));
        Send("Window_CW", "Btn_Confirm");
        // Unlocking the first costs 2: 3 → 1, shown both in the data and in the window's gold
        // text.
        Assert.Equal(1, GameDataManager.Gold);
        Assert.Equal("1", tips.m_GoldCountText.text);
        Assert.False(item.m_LockGo.activeSelf);
        Assert.Equal("Level0Tip0", tips.m_TipPic.sprite.name);
        // Compared to three decimal places because 400/300 is not exact as a float.
        Assert.Equal(400f / 300f, tips.m_TipPic.GetComponent<AspectRatioFitter>().aspectRatio, 3);
        Send("Window_Tips", "Btn_CloseTip");
        Assert.True(Active("Window_Tips/SelectionPanel"));
        tips.m_TipItemContent.GetChild(1).GetComponent<TipItem>().m_Button.onClick.Invoke();
        Send("Window_CW", "Btn_Confirm");
        // The second tip costs more than the remaining 1 gold, so the first confirm leads to the
        // not-enough prompt and the second opens the store.
        Assert.Equal("Not enough gold. Go to the store?", Text("Window_CW/Content"));
        Send("Window_CW", "Btn_Confirm");
        Assert.True(Active("Window_Store"));
        Send("Window_Tips", "Btn_BuyGold");
        Assert.False(Active("Window_Tips"));
    }

    [Fact]
    public void SkipPriceByBuildTypeOrMinusOne()
    {
        Launch();
        // "1" costs 5 under the default build type; an unknown id such as "9" gives -1.
        Assert.Equal(5, SkipManager.Instance.GetSkipGold("1"));
        Assert.Equal(-1, SkipManager.Instance.GetSkipGold("9"));
        NorvarioSDK.Instance.Init(null, IAPTYPE.Free, true);
        // After switching to IAPTYPE.Free the same id costs 2.
        Assert.Equal(2, SkipManager.Instance.GetSkipGold("1"));
        SkipManager.Instance.Init("NoSuchConfig");
        // After loading a config that does not exist, "1" also gives -1.
        Assert.Equal(-1, SkipManager.Instance.GetSkipGold("1"));
    }
}
