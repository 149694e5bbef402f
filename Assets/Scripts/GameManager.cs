/*
 * Boots the game and moves the player between the start screen and missions. Awake queues every
 * asset bundle, and a coroutine waits for loading to end before calling Init. Init builds the UI
 * root and then starts data, windows, missions, sound, language and the SDK in that order.
 * StartMission, GoTo and BackToStart switch what the mission manager and the bag, common and start
 * windows show. GameDataManager holds the shared state, such as the last mission. A launch counter
 * and the pause handler decide when the first-purchase window appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. The managers that attach themselves lazily to this object read it, so it must
    /// exist before any of them is first used.
    /// </summary>
    public static GameManager Instance
    {
        get;
        private set;
    }
    void Awake()
    {
        Instance = this;
        Application.targetFrameRate = 30;
        Application.backgroundLoadingPriority = ThreadPriority.High;
        Application.runInBackground = true;

        // Each AssetBundleNames value is requested asynchronously, so every bundle in the enum is
        // loaded at startup.
        AssetBundleManager.Instance.Init();

        foreach (AssetBundleNames item in System.Enum.GetValues(typeof(AssetBundleNames)))
        {
            AssetBundleManager.Instance.LoadAssetBundleAsync(item);
        }

        // Init loads prefabs and data from these bundles, so it must wait until loading has
        // finished.
        StartCoroutine(WaitForLoadAllAssetBundles());

    }

    public void Init()
    {
        // UIRoot must exist before the data and the managers below, because they read
        // UIRoot.Instance for their panels and canvas, and a corrupt save is reported through it.
        Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "UIRoot")).GetComponent<UIRoot>().Init();
        GameDataManager.Init();
        // Mission 0 gets "1" on every launch, which is the same flag GoTo writes for a mission it
        // opens.
        GameDataManager.SaveSetting("Mission0", "1");

        WindowManager.Instance.Init();
        MissionManager.Instance.Init();
        SoundManager.Instance.Init();
        LanguageManager.Instance.Init();
        SDK_Init.SDKInit(UIRoot.Instance.m_Canvas);
        ServerBackInfo();
        
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        GameDataManager.IsBuyAd = false;
        CoroutineManager.Instance.DelayStart(2.0f, () => {
            AdManager.Instance.IsRewardAdOk();

        });

        // Counts launches. For example, a stored 4 becomes 5, which arms the first-purchase offer.
        // The counter only goes back to 0 when the offer is actually shown.
        int GoInGameCount = GameDataManager.GetSetttingInt("GoInGameCount", 0);

        GoInGameCount++;
        
        GameDataManager.SaveSetting("GoInGameCount", GoInGameCount.ToString());
        
        if(GoInGameCount >= 5)
        {
            GameDataManager.IsShowBuyOne = true;
        }
        else
        {
            GameDataManager.IsShowBuyOne = false;
        }
    }
    /// <summary>
    /// Mission data is reloaded only when the bag window is new or the index differs from
    /// LastMission. Only the differing-index case clears the bag, so reopening the same mission
    /// keeps its contents.
    /// </summary>
    public void StartMission(int MissionIndex)
    {
        Window_Bag window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (window_Bag == null)
        {
            GameDataManager.GetMissionDatas(MissionIndex);
            GameDataManager.LastMission = MissionIndex;
        }
        else if(MissionIndex != GameDataManager.LastMission)
        {
            GameDataManager.GetMissionDatas(MissionIndex);
            window_Bag.Clear();
            window_Bag.ResetBagInfo();
            GameDataManager.LastMission = MissionIndex;
        }
        WindowManager.Instance.CloseWindow(WindowName.Window_Start);
        WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
        WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
        MissionManager.Instance.OpenMission((MissionName)MissionIndex);
        NorvarioSDK.Instance.StartNetWorkCheck = true;
    }

    /// <summary>
    /// Always reloads data and resets the bag. The bag and start windows must already exist,
    /// because their lookups are used without a null check. With IsSave false, LastMission keeps
    /// its old value.
    /// </summary>
    public void GoTo(int MissionIndex, bool IsSave = true)
    {
        if(IsSave)
        {
            GameDataManager.LastMission = MissionIndex;
        }
        GameDataManager.GetMissionDatas(MissionIndex);
        Window_Bag window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        window_Bag.Clear();
        window_Bag.ResetBagInfo();
        MissionManager.Instance.OpenMission((MissionName)MissionIndex);
        GameDataManager.SaveSetting("Mission" + MissionIndex, "1");

        WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start).RefreshMission(MissionIndex);
    }
    /// <summary>
    /// CloseMissionNow needs a mission to be open.
    /// </summary>
    public void BackToStart()
    {
        MissionManager.Instance.CloseMissionNow();
        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
        WindowManager.Instance.CloseWindow(WindowName.Window_Common);
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);

    }
    private void ServerBackInfo()
    {
        GameDataManager.ServerBackInfo = true;
        // Seconds since the Unix epoch: the epoch is converted to local time so both sides share
        // one time base, and a tick is 100 ns, hence the division by 10,000,000.
        System.DateTime timeStamp = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        timeStamp = System.TimeZone.CurrentTimeZone.ToLocalTime(timeStamp);
        long t = (System.DateTime.Now.Ticks - timeStamp.Ticks) / 10000000;
        GameDataManager.ServerTime = t;

        // The SaveInstallTime flag limits the 3-gold grant to the first launch.
        if (!GameDataManager.GetSetttingData("SaveInstallTime", false))
        {
            GameDataManager.SaveSetting("InstallTime", t.ToString());
            GameDataManager.SaveSetting("SaveInstallTime", "1");
            GameDataManager.Gold = 3;
            CoroutineManager.Instance.DelayStart(3.0f, () =>
            {
                GameAnalysis.FirstFreeGold(3);
            });
        }
        GameDataManager.IsShowAd = true;

        // The date is stored as "year#month#dayOfYear". The default "0#0#0" makes the first check
        // reset the daily counters.
        string lastTime = GameDataManager.GetSetttingData("YesterdayTime", "0#0#0");

        int year = System.DateTime.Now.Year;

        int month = System.DateTime.Now.Month;

        int day = System.DateTime.Now.DayOfYear;

        string[] LastTimes = lastTime.Split('#');
        int YearOld, MonthOld, DayOld;

        int.TryParse(LastTimes[0], out YearOld);
        int.TryParse(LastTimes[1], out MonthOld);
        int.TryParse(LastTimes[2], out DayOld);
        // The counters reset if any part is larger. For example, a stored Y#5#140 against today's
        // Y#5#141 resets because the day of year grew.
        if (year > YearOld || month > MonthOld || day > DayOld)
        {
            GameDataManager.MissionShowAdCount = 8;
            GameDataManager.UnLockMitiAdCount = 5;
            GameDataManager.AdCount = 0;

            GameDataManager.SaveSetting("YesterdayTime", year + "#" + month + "#" + day);

        }

    }
    /// <summary>
    /// Sets the pitch of both audio sources, so SoundManager.Init must have run first.
    /// </summary>
    public void GameTimeScale(float Scale)
    {
        Time.timeScale = Scale;
        SoundManager.Instance.m_ASBGM.pitch = SoundManager.Instance.m_ASEffect.pitch = Scale;
    }

    IEnumerator WaitForLoadAllAssetBundles()
    {
        while (AssetBundleManager.Instance.IsLoadAssetBundle)
        {
            yield return 0;
        }

        Init();
    }


    /// <summary>
    /// On pause outside a purchase, with the start window missing or hidden, shows the armed offer
    /// once and resets the launch counter.
    /// </summary>
    private void OnApplicationPause(bool value)
    {
        if (value && !IAPManager.Instance.m_IsPurchasing)
        {
            Window_Start window_Start = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);

            if (window_Start == null || !window_Start.gameObject.activeInHierarchy)
            {
                if (GameDataManager.IsShowBuyOne)
                {
                    GameDataManager.IsShowBuyOne = false;
                    GameDataManager.SaveSetting("GoInGameCount", "0");
                    Window_FirstBuy.OpenWindow();
                }
            }

        }
    }
}
