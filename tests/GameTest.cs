/*
 * Test base that resets the game's shared static state, drives the player loop at a fixed 30
 * frames per second, and gives tests lookups and input by scene path. Each test makes a new
 * instance, so the constructor runs first. It replaces the scene, points saves at a unique temp
 * folder, and sets platform, language, network, payment and ad flags to known values. Dispose
 * removes the log handler, clears the scene and the folder, and then checks for exceptions. Send
 * and Click run one frame after acting, so the reaction is visible to the next assertion. Parallel
 * runs are off because every test shares these statics and the one scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a new scene and an empty save folder, and launches the game as the player does:
/// a GameManager object, then frames. A logged exception fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Every log message in order, for Logged to search; a test may clear it to check only later
    /// messages.
    /// </summary>
    protected readonly List<string> Logs = new List<string>();
    /// <summary>
    /// Only messages logged as exceptions; Dispose fails the test if any were seen.
    /// </summary>
    readonly List<string> m_Exceptions = new List<string>();
    /// <summary>
    /// A new folder name per instance, so saves written by an earlier test are never read back.
    /// </summary>
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        FrameLoop.LoadNewScene();
        Application.persistentDataPath = SaveDir;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.systemLanguage = SystemLanguage.English;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Time.timeScale = 1;
        IAPManager.Instance.AnswerPaid = false;
        AdUtil.IsBuyAd = false;
        AdUtil.Instance.BannerReady = AdUtil.Instance.CubeReady = AdUtil.Instance.InterstitialReady = AdUtil.Instance.RewardReady = true;
        GameDataManager.unLockCount = 0;
        Application.logMessageReceived += OnLog;
    }

    void OnLog(string message, string stack, LogType type)
    {
        Logs.Add(message);
        if (type == LogType.Exception) m_Exceptions.Add(message);
    }

    public void Dispose()
    {
        // The handler is removed before the scene teardown, so anything logged during teardown is
        // not counted. The assertion runs after the folder is deleted, so cleanup happens even
        // when it fails.
        Application.logMessageReceived -= OnLog;
        FrameLoop.LoadNewScene();
        if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
        Assert.Empty(m_Exceptions);
    }

    protected void Launch()
    {
        new GameObject("GameManager").AddComponent<GameManager>();
        // 0.2 s is ceil(0.2 × 30) = 6 frames of start-up before the test looks at the scene.
        Seconds(0.2f);
    }

    protected void Relaunch()
    {
        // Clears the scene but keeps the save folder, so the new GameManager reads what the
        // previous run wrote.
        FrameLoop.LoadNewScene();
        Launch();
    }

    protected static void Frames(int count)
    {
        // Each frame advances game time by exactly 1/30 s, whatever the wall-clock time.
        for (int i = 0; i < count; i++) FrameLoop.Run(1f / 30f);
    }

    /// <summary>
    /// Rounds up, so a fraction of a frame costs a whole one: 0.5 s gives 15 frames and 2.5 s gives
    /// 75.
    /// </summary>
    protected static void Seconds(float seconds) { Frames((int)Math.Ceiling(seconds * 30)); }

    protected static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        // GameObject.Find returns only active objects, so an inactive or missing path fails here
        // with the path in the message.
        Assert.True(go != null, "no active object " + path);
        return go;
    }

    protected static void Send(string path, string method, object arg = null)
    {
        Find(path).SendMessage(method, arg);
        Frames(1);
    }

    protected static void Click(string path)
    {
        // Invokes the button's listeners directly instead of simulating a pointer.
        Find(path).GetComponent<Button>().onClick.Invoke();
        Frames(1);
    }

    /// <summary>An address on a free loopback port.</summary>
    protected static string LoopbackUrl()
    {
        // Port 0 makes the OS pick a free port; the listener is stopped at once so the caller can
        // bind that port.
        var port = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        port.Start();
        string url = "http://127.0.0.1:" + ((System.Net.IPEndPoint)port.LocalEndpoint).Port + "/";
        port.Stop();
        return url;
    }

    /// <summary>
    /// Unlike Find, returns false instead of failing when the path is inactive or absent.
    /// </summary>
    protected static bool Active(string path) { return GameObject.Find(path) != null; }

    protected static T Window<T>(WindowName name) where T : WindowBase { return WindowManager.Instance.GetWindow<T>(name); }

    protected static string Text(string path) { return Find(path).GetComponent<Text>().text; }

    protected static string SettingFile() { return File.ReadAllText(Path.Combine(Application.persistentDataPath, "Setting")); }

    protected bool Logged(string part) { return Logs.Any(l => l.Contains(part)); }

    /// <summary>Starts a mission from the start window with the tutorial marked as watched.</summary>
    protected void EnterMission(int index, params string[] bag)
    {
        // Loads the mission's saves, marks the chats 30 and 4 as watched and puts the given items
        // in the bag, so the mission starts past its scripted openings with those items ready.
        GameDataManager.GetMissionDatas(index);
        GameDataManager.SaveOperationData("WatchChat30");
        GameDataManager.SaveOperationData("WatchChat4");
        foreach (var item in bag) GameDataManager.SaveGetBagData(item);
        // The same key that finishing the previous mission sets, as MissionTests checks for
        // Mission1.
        GameDataManager.SaveSetting("Mission" + index, "1");
        GameManager.Instance.StartMission(index);
        Frames(1);
    }

    protected static Window_Bag Bag { get { return Window<Window_Bag>(WindowName.Window_Bag); } }

    protected static void Select(string item)
    {
        // Clicking an item that is already selected opens its close-up instead, so the click is
        // sent only to select.
        if (!Bag.IsSelect(item)) Click(item);
    }
}
