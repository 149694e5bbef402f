/*
 * Tests the helper services: analytics channel and level reporting, the HTTP request wrapper and
 * its timeout, the named coroutine manager and its delays, and the small extension, file and
 * logging utilities. The tests that use these singletons launch the game first; the utility test
 * does not. Waits use game frames, except where a real socket or HTTP server needs wall-clock
 * time.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests : GameTest
{
    [Fact]
    public void AnalyticsChannelAccountAndUserLevelOnlyUpward()
    {
        Launch();
        // Init switches the build type; each call changes the channel that GetChannel reports.
        NorvarioSDK.Instance.Init(null, IAPTYPE.GoogleAndIos, true);
        Assert.Equal("Google Play", GameAnalysis.GetChannel());
        NorvarioSDK.Instance.Init(null, IAPTYPE.LorroFen, true);
        Assert.Equal("LorroFen", GameAnalysis.GetChannel());
        GameAnalysis.SetAccount();
        Assert.True(Logged("server " + CurrentBundleVersion.version));
        GameAnalysis.SetUserLevel(3);
        Logs.Clear();
        // A lower level is ignored: the stored UserLevel stays 3 and nothing containing "level" is
        // logged after the clear.
        GameAnalysis.SetUserLevel(2);
        Assert.Equal(3, PlayerPrefs.GetInt("UserLevel"));
        Assert.False(Logged("level"));
        NorvarioSDK.Instance.Init(null, IAPTYPE.AssetBench, true);
        Norvario.SDK.IAPResult result = null;
        // Product 4 reports BuyNum 70, the amount GoldTests credits for it.
        GameAnalysis.IAPBuyProduct_Analysis(4, (ok, r) => result = r);
        Assert.Equal(70, result.BuyNum);
    }

    [Fact]
    public void HttpRequestGivesTheReplyOrReportsFailureAndTimeOutWhenAsked()
    {
        Launch();
        // A listener that never accepts, so requests to it hang until the wrapper's timeout.
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/";
        string reply = null, silent = null;
        // Only the request made with true reports "OverTime!"; the other callback is expected
        // never to run.
        HttpRequestManager.Instance.Request(url, r => reply = r, true);
        HttpRequestManager.Instance.Request(url, r => silent = r);
        // Ten seconds plus a few frames of margin for the timeout.
        Seconds(10.2f);
        Assert.Equal("OverTime!", reply);
        Assert.Null(silent);
        // With the port closed, the next request fails and reports something other than the
        // timeout text.
        server.Stop();

        reply = null;
        HttpRequestManager.Instance.Request(url, r => reply = r, true);
        // The sleeps give the background network work wall-clock time, while the frames let the
        // manager deliver the result; 100 rounds of 20 ms cap the wait at about 2 s.
        for (int i = 0; i < 100 && reply == null; i++) { System.Threading.Thread.Sleep(20); Frames(1); }
        Assert.NotNull(reply);
        Assert.NotEqual("OverTime!", reply);

        url = LoopbackUrl();
        var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        listener.GetContextAsync().ContinueWith(t =>
        {
            byte[] body = System.Text.Encoding.UTF8.GetBytes("hello");
            t.Result.Response.OutputStream.Write(body, 0, body.Length);
            t.Result.Response.Close();
        });
        reply = null;
        // The listener prefix matches any path below it, so "x" still reaches the handler.
        HttpRequestManager.Instance.Request(url + "x", r => reply = r);
        for (int i = 0; i < 100 && reply == null; i++) { System.Threading.Thread.Sleep(20); Frames(1); }
        Assert.Equal("hello", reply);
        listener.Stop();
    }

    /// <summary>
    /// Counts once when started and once per frame after that, so the total shows how many steps
    /// ran.
    /// </summary>
    IEnumerator Count(int[] counter)
    {
        while (true)
        {
            counter[0]++;
            yield return null;
        }
    }

    [Fact]
    public void NamedCoroutinesAreReplacedOrStoppedAndDelaysRun()
    {
        Launch();
        int[] first = { 0 }, second = { 0 };
        CoroutineManager.Instance.AddCoroutine("count", Count(first));
        CoroutineManager.Instance.AddCoroutine("count", Count(second));
        Frames(3);
        // The first routine ran its first step when it was added and was stopped when the second
        // took the same name; the second counts its first step plus three frames, 4.
        Assert.Equal(1, first[0]);
        Assert.Equal(4, second[0]);
        CoroutineManager.Instance.RemoveCoroutine("count");
        Frames(3);
        // Removing by name stops it, so the count stays at 4.
        Assert.Equal(4, second[0]);
        bool late = false, next = false;
        CoroutineManager.Instance.DelayStart(0.5f, () => late = true);
        // An int delay counts frames: after 4 frames it has not run, and after the fifth it has.
        CoroutineManager.Instance.DelayStart(5, () => next = true);
        Frames(4);
        Assert.False(next);
        Frames(1);
        Assert.True(next);
        Assert.False(late);
        Seconds(0.5f);
        // 0.5 s is 15 frames: it had not run after 5 frames but has after 20.
        Assert.True(late);
    }

    [Fact]
    public void ExtendClassFileUtilsFileManagerAndTest11()
    {
        // Needs no Launch; these helpers do not touch the game.
        Assert.True(((string)null).IsNull() && "".IsNull());
        Assert.False("a".IsNull());
        var go = new GameObject("A");
        var image = go.AddComponent<Image>();
        // SetAlpha takes 0–255 and stores 128/255.
        image.SetAlpha(128);
        Assert.Equal(128 / 255f, image.color.a);
        image.SetAlpha(0);
        Assert.Equal(0, image.color.a);
        var text = new GameObject("B").AddComponent<Text>();
        // Channels take 0–255, so 255 maps to 1.
        text.SetColor(255, 0, 0, 255);
        Assert.Equal(1, text.color.r);
        text.transform.SetParent(go.transform);
        // Looks up a child by name; there is no child "C".
        Assert.Same(text, go.transform.GetComponent<Text>("B"));
        Assert.Null(go.transform.GetComponent<Text>("C"));
        image.SetUIPositionAn(new Vector2(1, 2));
        text.SetUIPositionAn(new Vector2(3, 4));
        ExtendClass.SwapUIPositionAn(image, text);
        Assert.Equal(new Vector2(3, 4), image.GetUIPositionAn());

        // The test expects FileUtils and FileManager to resolve bare names against
        // persistentDataPath, so each reads what the other wrote.
        Directory.CreateDirectory(SaveDir);
        Assert.True(FileUtils.WriteFile("f", "one"));
        Assert.Equal("one", FileUtils.ReadFile("f"));
        Assert.Equal("one", FileManager.ReadFile("f"));
        FileManager.DeleteFile("f");
        // A deleted file reads back as an empty string instead of failing.
        Assert.Equal("", FileUtils.ReadFile("f"));
        Assert.True(FileUtils.WriteFile(SaveDir + "/", "g", "two"));
        Assert.True(FileManager.WriteFile("h", "three"));
        FileUtils.DeleteFile("g");
        Assert.Equal("", FileManager.ReadFile("g"));
        // Writing into a folder that does not exist returns false instead of throwing.
        Assert.False(FileUtils.WriteFile(SaveDir + "/missing/", "x", "y"));

        go.AddComponent<Test11>();
        Assert.True(Logged("-------Test11-------"));
    }
}
