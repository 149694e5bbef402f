/*
 * Tests what happens from launch: first-run defaults, saves that survive a relaunch, the daily
 * reset of ad counters, the launch counter behind the purchase pack, recovery from corrupt saves,
 * language choice, SDK start-up logs and the ad config loader. A relaunch keeps the harness's save
 * folder, so each later launch reads the files the earlier one wrote.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void FirstLaunchOpensTheStartWindowAndSavesMission0AndThreeGold()
    {
        Launch();
        Assert.True(Window<Window_Start>(WindowName.Window_Start).gameObject.activeInHierarchy);
        Assert.Equal("Chapter 1: The kitchen", Text("Window_Start/MissionName"));
        // The English logo follows from the English system language the harness sets.
        Assert.Equal("logo_EN", Find("Window_Start/Title").GetComponent<UnityEngine.UI.Image>().sprite.name);
        string setting = SettingFile();
        Assert.Contains("\"Mission0\"", setting);
        Assert.Equal(3, GameDataManager.Gold);
        Assert.NotEqual("", GameDataManager.GetSetttingData("InstallTime", ""));
        // Counts launches, so the first launch stores 1.
        Assert.Equal(1, GameDataManager.GetSetttingInt("GoInGameCount"));
        Assert.True(AdManager.Instance != null);
        Seconds(3);
        // The new-player reward of 3 is logged within 3 s of launch.
        Assert.True(Logged("[TalkingData] OnReward 3 新玩家送金币"));
    }

    [Fact]
    public void StartingGoldIsGivenOnceAndSavesSurviveARelaunch()
    {
        Launch();
        GameDataManager.Gold = 10;
        EnterMission(0, "M1Rag");
        GameDataManager.SaveOperationData("CleanM1Dish1");
        Relaunch();
        // The starting gold is not given again: the 10 set earlier survives.
        Assert.Equal(10, GameDataManager.Gold);
        Assert.Equal(2, GameDataManager.GetSetttingInt("GoInGameCount"));
        Find("Window_Start").SendMessage("Btn_MissionClick");
        Assert.True(GameDataManager.GetOpreationData("CleanM1Dish1"));
        // The bag item saved through EnterMission shows again when the mission is entered.
        Assert.True(Active("M1Rag"));
    }

    [Fact]
    public void DailyAdCountersResetOnANewDayOnly()
    {
        Launch();
        GameDataManager.AdCount = 7;
        Relaunch();
        Assert.Equal(7, GameDataManager.AdCount);
        // Stored as year#month#day; a date a year back makes the next launch see a new day.
        GameDataManager.SaveSetting("YesterdayTime", (DateTime.Now.Year - 1) + "#1#1");
        GameDataManager.AdCount = 7;
        Relaunch();
        // The new day sets AdCount to 0, MissionShowAdCount to 8 and UnLockMitiAdCount to 5.
        Assert.Equal(0, GameDataManager.AdCount);
        Assert.Equal(8, GameDataManager.MissionShowAdCount);
        Assert.Equal(5, GameDataManager.UnLockMitiAdCount);
    }

    [Fact]
    public void FifthLaunchSetsThePurchasePackFlag()
    {
        for (int i = 1; i <= 5; i++)
        {
            Relaunch();
            // False for launches 1 to 4 and true at the fifth.
            Assert.Equal(i >= 5, GameDataManager.IsShowBuyOne);
        }
    }

    [Fact]
    public void CorruptSettingFileIsReportedAndReplaced()
    {
        Directory.CreateDirectory(SaveDir);
        // Invalid JSON in the settings file before the first launch.
        File.WriteAllText(Path.Combine(SaveDir, "Setting"), "{ not json");
        Launch();
        Assert.Equal("设置存档损坏！", Text("FloatingText"));
        // The file is rewritten with defaults, including Mission0.
        Assert.Contains("\"Mission0\"", SettingFile());
        Seconds(2.5f);
        // The floating message is gone within 2.5 s.
        Assert.False(Active("FloatingText"));
    }

    [Fact]
    public void CorruptMissionAndBagFilesAreReported()
    {
        Launch();
        // Mission index 0 reads the files named with index + 1.
        File.WriteAllText(Path.Combine(SaveDir, "Mission1Bag"), "[");
        // Valid JSON in which the key "a" appears twice; the load still counts it as corrupt and
        // leaves the dictionary empty.
        File.WriteAllText(Path.Combine(SaveDir, "Mission1"), "{\"keys\":[\"a\",\"a\"],\"values\":[\"1\",\"1\"]}");
        GameDataManager.GetMissionDatas(0);
        Assert.Empty(GameDataManager.m_BagData);
        Assert.Empty(GameDataManager.m_MissionDic);
        Assert.True(Logged("道具存档信息损坏！") && Logged("关卡存档损坏！"));
    }

    [Fact]
    public void DeviceLanguagePicksTheTextColumnAndAnUnknownIdIsLogged()
    {
        Application.systemLanguage = SystemLanguage.Japanese;
        Launch();
        // Japanese maps to language column 6, which also picks the start window's mission name.
        Assert.Equal(6, GameDataManager.Language);
        Assert.Equal("第1章 キッチン", Text("Window_Start/MissionName"));
        Assert.Null(LanguageManager.Instance.GetText("99999"));
        Assert.True(Logged("ID = 99999 Language Not Found"));
    }

    [Fact]
    public void SdkInitSetsUpAnalyticsAndBuglyHandlerAfterTwoSeconds()
    {
        Launch();
        // The two init lines are logged during launch; the follow-up info line needs about 2 s
        // more.
        Assert.True(Logged("[TalkingData] OnStart YOUR_TALKINGDATA_APP_ID_2 channel AiBei"));
        Assert.True(Logged("[Bugly] Init YOUR_BUGLY_APP_ID"));
        Seconds(2.1f);
        Assert.True(Logged("[Bugly] LogInfo Init the bugly sdk"));
    }

    [Fact]
    public void AdConfigIsReadFromResourcesOrDefaults()
    {
        // Needs no Launch; reads AdConfig.json from Resources under dataPath.
        AdConst.InitAdConfig();
        Assert.Equal("demo-app", AdConst.APP_ID);
        Assert.Equal(new[] { "demo-vungle-1", "demo-vungle-2" }, AdConst.VungleAdIds);
        string file = Path.Combine(Application.dataPath, "Resources", "AdConfig.json");
        // Moved aside so the loader must fall back to its defaults; the finally block puts it
        // back.
        File.Move(file, file + ".off");
        try
        {
            AdConst.InitAdConfig();
            Assert.Equal("", AdConst.APP_ID);
            Assert.Equal(60, AdConst.NormalAdCd);
            Assert.Equal(2, AdConst.VungleAdIds.Length);
            // A file that holds only APP_ID overrides that field, and the rest keep their
            // defaults.
            File.WriteAllText(file, "{\"APP_ID\": \"partial\"}");
            AdConst.InitAdConfig();
            Assert.Equal("partial", AdConst.APP_ID);
            Assert.Equal(60, AdConst.NormalAdCd);
            Assert.Equal(2, AdConst.VungleAdIds.Length);
        }
        finally
        {
            // Overwrite is needed because the partial file written above now sits at the original
            // name.
            File.Move(file + ".off", file, true);
        }
    }
}
