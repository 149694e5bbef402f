/*
 * Every test calls Launch(), then drives the start screen and the windows it opens by sending
 * named button events, and checks widget state, shown text, stored settings, save files, music and
 * log output. Some tests enter a mission and return to start first, so that a save exists to be
 * deleted or the screen is re-entered from a game. The gift key test answers requests from a local
 * HTTP listener on a background task and polls frames until the reply has been applied.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartScreenTests : GameTest
{
    /// <summary>
    /// Looks the window up again on every access, so asserts after BackToStart read the window that
    /// is showing at that time.
    /// </summary>
    Window_Start Start { get { return Window<Window_Start>(WindowName.Window_Start); } }

    [Fact]
    public void CarouselWrapsAndShowsNameLockAndArrows()
    {
        Launch();
        Assert.False(Start.m_MissionLock.enabled || Start.m_Prev.enabled);
        // From the first mission, -1 wraps to the last one; its cover MissionCover4 and "Chapter
        // 5" mark it as the fifth mission, which a fresh launch shows with the lock and only the
        // Prev arrow.
        Send("Window_Start", "Btn_MissionNext", -1.0);
        Assert.Equal("MissionCover4", Find("Window_Start/Mission").GetComponent<Image>().sprite.name);
        Assert.Equal("Chapter 5: The gate", Text("Window_Start/MissionName"));
        Assert.True(Start.m_MissionLock.enabled);
        Assert.False(Start.m_Next.enabled);
        Assert.True(Start.m_Prev.enabled);
        // Stepping +1 from the last mission wraps back to the first, which is unlocked and has no
        // Prev arrow.
        Send("Window_Start", "Btn_MissionNext", 1);
        Assert.Equal("Chapter 1: The kitchen", Text("Window_Start/MissionName"));
        Assert.False(Start.m_MissionLock.enabled);
        Assert.False(Start.m_Prev.enabled);
    }

    [Fact]
    public void UnlockedMissionStartsAndALockedOneDoesNothing()
    {
        Launch();
        // One step forward lands on the second mission, locked on a fresh launch, so the click
        // starts nothing and m_MissionNow stays null.
        Send("Window_Start", "Btn_MissionNext", 1);
        Send("Window_Start", "Btn_MissionClick");
        Assert.Null(MissionManager.Instance.m_MissionNow);
        Send("Window_Start", "Btn_MissionNext", -1);
        Send("Window_Start", "Btn_MissionClick");
        Assert.True(Active("Mission1(Clone)") && Active("Window_Bag") && Active("Window_Common"));
        Assert.False(Active("Window_Start"));
        Assert.Equal("bgm1", SoundManager.Instance.m_ASBGM.clip.name);
        Assert.True(NorvarioSDK.Instance.StartNetWorkCheck);
    }

    [Fact]
    public void MissionPanelOpensOnceMission1IsFinished()
    {
        Launch();
        Send("Window_Start", "Btn_UnlockAll");
        Send("Window_Start", "Btn_OpenMissionPanel");
        Assert.True(Active("MissionSelectPanel"));
        Send("Window_Start", "Btn_CloseMissionPanel");
        Assert.False(Active("MissionSelectPanel"));
        // With Mission1Finish gone, the same button starts Mission1 instead of opening the panel.
        GameDataManager.m_SettingDic.Remove("Mission1Finish");
        Send("Window_Start", "Btn_OpenMissionPanel");
        Assert.True(Active("Mission1(Clone)"));
    }

    [Fact]
    public void DeleteOneSaveThroughTheConfirmWindow()
    {
        Launch();
        // Entering and leaving a mission writes the Mission1 and Mission1Bag files that the delete
        // must remove.
        EnterMission(0, "M1Broom");
        GameManager.Instance.BackToStart();
        Send("Window_Start", "Btn_DeleteMissionInfo");
        Assert.Equal("Delete this mission's save?", Text("Window_CW/Content"));
        Send("Window_CW", "Btn_Confirm");
        Assert.False(File.Exists(Path.Combine(SaveDir, "Mission1")));
        Assert.False(File.Exists(Path.Combine(SaveDir, "Mission1Bag")));
        // -1 means no last mission is recorded after the save is deleted.
        Assert.Equal(-1, GameDataManager.LastMission);
        Assert.False(Active("Mission1(Clone)"));
    }

    [Fact]
    public void DeleteAllDataKeepsSoundChoiceAndMission0()
    {
        Launch();
        Send("Window_Start", "Btn_AddGold");
        // Gold starts at 3 on a fresh launch (the gift key test waits on that value), so the
        // button adds 500: 3 + 500 = 503.
        Assert.Equal(503, GameDataManager.Gold);
        Send("Window_Start", "Btn_UnlockAll");
        Assert.True(GameDataManager.GetSetttingData("Mission4", false));
        // The sound choice is turned off before the wipe to show that it survives it.
        GameDataManager.IsOpenSound = false;
        EnterMission(0, "M1Broom");
        GameManager.Instance.BackToStart();
        Send("Window_Start", "Btn_DeleteInfos");
        Assert.Equal(0, GameDataManager.Gold);
        Assert.False(GameDataManager.GetSetttingData("Mission4", false));
        Assert.True(GameDataManager.GetSetttingData("Mission0", false));
        Assert.False(GameDataManager.IsOpenSound);
        Assert.False(File.Exists(Path.Combine(SaveDir, "Mission1Bag")));
    }

    [Fact]
    public void SettingsSwitchSoundAndLanguageAndLeadBackToStart()
    {
        Launch();
        Send("Window_Start", "Btn_SettingClick");
        // m_HorizontalGo stays hidden when settings are opened from the start screen.
        Assert.False(Window<Window_Setting>(WindowName.Window_Setting).m_HorizontalGo.activeSelf);
        Assert.Equal("Sound: on", Text("Window_Setting/SoundText"));
        Send("Window_Setting", "Btn_Sound");
        Assert.False(GameDataManager.IsOpenSound);
        // Sound off stops the music but keeps bgm1 loaded, so turning it on again resumes the same
        // track.
        Assert.False(SoundManager.Instance.m_ASBGM.isPlaying);
        Assert.Equal("bgm1", SoundManager.Instance.m_ASBGM.clip.name);
        Send("Window_Setting", "Btn_Sound");
        Assert.True(SoundManager.Instance.m_ASBGM.isPlaying);
        Send("Window_Start", "Btn_Store");
        // Language index 1 switches the open settings and store texts, the title logo and the
        // start screen's mission name to Chinese at once.
        Send("Window_Setting", "Btn_Language", 1);
        Assert.Equal("声音：开", Text("Window_Setting/SoundText"));
        Assert.Equal("Logo_Cn", Start.m_TitleImage.sprite.name);
        Assert.Equal("第一章 厨房", Start.m_MissionName.text);
        Assert.Equal("70金币", Text("Window_Store/Item4/TitleText"));
        Send("Window_Setting", "Btn_CloseWindow");
        Send("Window_Store", "Btn_CloseWindow");
        EnterMission(0);
        Send("Window_Common", "Btn_Setting");
        // After GoTo(1), returning to start shows the second chapter, and language index 2 gives
        // its name in English.
        GameManager.Instance.GoTo(1);
        Send("Window_Setting", "Btn_Language", 2);
        Send("Window_Setting", "Btn_BackToStart");
        Assert.True(Active("Window_Start"));
        Assert.Equal("Chapter 2: The garden", Text("Window_Start/MissionName"));
        Assert.False(Active("Mission1(Clone)") || Active("Window_Bag"));
    }

    [Fact]
    public void LinksOpenTheirPagesWithAnalytics()
    {
        Launch();
        Send("Window_Start", "Btn_Like");
        Send("Window_Link", "Btn_Link");
        Assert.True(Logged("OpenURL: " + AppConst.LikeURL));
        Send("Window_Start", "Btn_MoreGame");
        Assert.True(Logged("[TalkingData] OnEvent 打开了更多游戏"));
        Assert.True(Logged("OpenURL: " + AppConst.MoreGameURL));
        Send("Window_Start", "Btn_Restore");
        Assert.True(Logged("[IAP] RestoreTransaction: nothing to restore"));
    }

    [Fact]
    public void GiftKeyGrantsTheGoldTheServerRepliesOrShowsFailure()
    {
        // The listener serves on this loopback prefix, and the redeem URL below is built from the
        // same prefix.
        string prefix = LoopbackUrl();
        using (var server = new HttpListener())
        {
            server.Prefixes.Add(prefix);
            server.Start();
            // The loop replies "50" to the key GOOD1 and "invalid" to any other key, closing each
            // response so the game's request completes.
            Task.Run(async () =>
            {
                while (server.IsListening)
                {
                    var ctx = await server.GetContextAsync();
                    byte[] body = Encoding.UTF8.GetBytes(ctx.Request.QueryString["key"] == "GOOD1" ? "50" : "invalid");
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
            });
            AppConst.GiftKeyURL = prefix + "giftkey";
            Launch();
            Send("Window_Start", "Btn_GiftKey");
            Send("Window_GiftKey", "Btn_Redeem", "GOOD1");
            // Waits up to 60 rounds of 20 ms plus one frame, about 1.2 s, for the reply to be
            // applied; gold then goes 3 + 50 = 53.
            for (int i = 0; i < 60 && GameDataManager.Gold == 3; i++) { System.Threading.Thread.Sleep(20); Frames(1); }
            Assert.Equal(53, GameDataManager.Gold);
            Assert.Equal("You got 50 gold", Text("Window_CW/Content"));
            Send("Window_GiftKey", "Btn_Redeem", "BAD");
            // A bad key gives no gold, so the wait is on the result text filling in.
            for (int i = 0; i < 60 && Text("Window_GiftKey/Result") == ""; i++) { System.Threading.Thread.Sleep(20); Frames(1); }
            Assert.Equal("The key is not valid", Text("Window_GiftKey/Result"));
            Assert.Equal(53, GameDataManager.Gold);
            server.Stop();
        }
    }

    [Fact]
    public void SoundFollowsScreensAndGameTimeScale()
    {
        Launch();
        Assert.Equal("bgm1", SoundManager.Instance.m_ASBGM.clip.name);
        Assert.True(SoundManager.Instance.m_ASBGM.isPlaying);
        Send("Window_Start", "Btn_Store");
        Assert.True(Logged("[sound] button"));
        GameDataManager.IsOpenSound = false;
        // Clearing the log makes the next assert see only the close click, which plays no button
        // sound while sound is off.
        Logs.Clear();
        Send("Window_Store", "Btn_CloseWindow");
        Assert.False(Logged("[sound] button"));
        EnterMission(1);
        Assert.Equal("bgm2", SoundManager.Instance.m_ASBGM.clip.name);
        // One call sets both the global time scale and the music pitch to 0.5.
        GameManager.Instance.GameTimeScale(0.5f);
        Assert.Equal(0.5f, SoundManager.Instance.m_ASBGM.pitch);
        Assert.Equal(0.5f, Time.timeScale);
    }
}
