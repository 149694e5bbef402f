// The player: the host's part. It creates the scene's one object (GameManager), runs the frame
// loop at 30 frames a second and takes typed commands from standard input, one a line, each
// followed by a second of frames.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each frame advances 1/30 s, so a second of frames is 30 calls to FrameLoop.Run.
    /// </summary>
    const float FrameTime = 1f / 30f;

    public static int Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        // The host's settings: the save folder, and the device's platform, language and network.
        string value = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
        if (!string.IsNullOrEmpty(value)) Application.persistentDataPath = value;
        value = Environment.GetEnvironmentVariable("DEVICE_PLATFORM");
        // Enum.Parse wants a member's exact name or a number; other text throws here, outside the
        // command loop's catch, as at the next two settings.
        if (!string.IsNullOrEmpty(value)) Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), value);
        value = Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE");
        if (!string.IsNullOrEmpty(value)) Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), value);
        value = Environment.GetEnvironmentVariable("INTERNET_REACHABILITY");
        if (!string.IsNullOrEmpty(value)) Application.internetReachability = (NetworkReachability)Enum.Parse(typeof(NetworkReachability), value);
        new GameObject("GameManager").AddComponent<GameManager>();
        RunSeconds(1);
        string line;
        while (!FrameLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // At most four parts, so the last keeps its spaces: "send Panel SetName Big Red"
            // passes "Big Red" whole.
            string[] parts = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (!Run(parts)) break;
            }
            catch (Exception e)
            {
                // A failing command, including one missing a word, prints the inner exception's
                // message where there is one, and the next line is read.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        return 0;
    }

    static bool Run(string[] parts)
    {
        // Only quit returns false; wait and show skip the second of frames that follows the other
        // commands.
        switch (parts[0])
        {
            case "click":
                Button button = Find(parts[1]).GetComponent<Button>();
                if (button == null) throw new Exception(parts[1] + " has no Button");
                button.onClick.Invoke();
                break;
            case "send":
                object arg = null;
                if (parts.Length > 3)
                {
                    double number;
                    // The fourth word goes as a double when it parses in invariant culture ("2"
                    // gives 2.0), otherwise as the string; without it the message gets null.
                    arg = double.TryParse(parts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (object)number : parts[3];
                }
                Find(parts[1]).SendMessage(parts[2], arg);
                break;
            case "wait":
                // Invariant culture makes "0.5" mean 15 frames whatever the machine's locale.
                RunSeconds(float.Parse(parts[1], CultureInfo.InvariantCulture));
                return true;
            case "pause":
                FrameLoop.ApplicationPause(true);
                RunFrames(1);
                FrameLoop.ApplicationPause(false);
                break;
            case "show":
                foreach (var root in FrameLoop.Roots) Show(root.transform, 0);
                return true;
            case "quit":
                return false;
            default:
                throw new Exception("unknown command " + parts[0] + " (click, send, wait, pause, show, quit)");
        }
        RunSeconds(1);
        return true;
    }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) throw new Exception("no active object " + path);
        return go;
    }

    static void RunSeconds(float seconds)
    {
        // Rounded to whole frames: 0.5 s gives 15, and 0.01 s gives 0.3, so no frame runs.
        RunFrames((int)Math.Round(seconds / FrameTime));
    }

    /// <summary>Runs frames paced at 30 a second of real time.</summary>
    static void RunFrames(int count)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 0; i < count && !FrameLoop.QuitRequested; i++)
        {
            FrameLoop.Run(FrameTime);
            // The time due after frame i+1 is (i+1) thirtieths of a second, about 100 ms after
            // frame 3; at 80 ms elapsed it sleeps 20 ms, and late frames skip the sleep and run
            // back to back until caught up.
            int ahead = (int)((i + 1) * FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) System.Threading.Thread.Sleep(ahead);
        }
    }

    /// <summary>The screen's stand-in: active objects with their texts and sprites.</summary>
    static void Show(Transform t, int depth)
    {
        // An inactive object hides its whole subtree, as the recursion stops here.
        if (!t.gameObject.activeSelf) return;
        var sb = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
        Text text = t.GetComponent<Text>();
        // Empty text adds nothing; an Image adds its sprite name only when it is enabled and has a
        // sprite.
        if (text != null && text.text.Length > 0) sb.Append(" \"").Append(text.text).Append('"');
        Image image = t.GetComponent<Image>();
        if (image != null && image.sprite != null && image.enabled) sb.Append(" [").Append(image.sprite.name).Append(']');
        Console.WriteLine(sb.ToString());
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1);
    }
}
