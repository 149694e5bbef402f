/*
 * Keeps saved game state in memory and on disk through JsonUtility. Settings go to the file
 * "Setting", and for the mission chosen by GetMissionDatas, a key/value dictionary and a bag item
 * list go to files named after that mission. Wrapper classes let JsonUtility store a list and a
 * dictionary, and the bag item and chat tables are read from an asset bundle. Init must run before
 * any setting is used, and GetMissionDatas before mission or bag data, since those collections and
 * file names start out null. Each save rewrites the whole file, and mission saves count toward an
 * interstitial ad.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Wraps a list in an object, because JsonUtility cannot serialize a bare list at top level; the
/// list is written as the field "target".
/// </summary>
[Serializable]
public class SerializationList<T>
{
    [SerializeField]
    List<T> target;

    public SerializationList(List<T> target)
    {
        this.target = target;
    }

    /// <summary>
    /// Returns the wrapped list itself, not a copy.
    /// </summary>
    public List<T> ToList()
    {
        return target;
    }
}

/// <summary>
/// Stores a dictionary as parallel key and value lists, since JsonUtility cannot serialize
/// Dictionary; Unity calls the two callbacks around serialization.
/// </summary>
[Serializable]
public class SerializationDictionary<TKey, TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    public List<TKey> keys;
    [SerializeField]
    public List<TValue> values;

    Dictionary<TKey, TValue> target;
    public SerializationDictionary(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }

    public Dictionary<TKey, TValue> ToDictionary()
    {
        return target;
    }

    /// <summary>
    /// The Keys and Values of one Dictionary enumerate in matching order, so index i of each list
    /// forms one pair.
    /// </summary>
    public void OnBeforeSerialize()
    {
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public void OnAfterDeserialize()
    {
        // If the lists differ in length, the extras are dropped: 3 keys and 2 values give 2
        // entries. A repeated key makes Add throw.
        var count = Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (var i = 0; i < count; ++i)
        {
            target.Add(keys[i], values[i]);
        }
    }
}

/// <summary>
/// Shape of the asset-bundle tables: each row is a string array, and the loaders below read its
/// columns by index.
/// </summary>
[Serializable]
public class GameDatas
{
    public GameData[] Infos;
}

[Serializable]
public class GameData
{
    public string[] Texts;
}

public static class GameDataManager
{
    public static bool IsShowAd = true;
    #region 设置信息

    /// <summary>
    /// 记录广告次数
    /// </summary>
    public static int AdCount
    {
        get
        {
            // int.Parse throws if the stored text is not a whole number; values written through
            // the setter are int.ToString output and always parse.
            return int.Parse(GetSetttingData("AdCount", "0"));
        }
        set
        {
            SaveSetting("AdCount", value.ToString());
        }
    }

    /// <summary>
    /// 金币数
    /// </summary>
    public static int Gold
    {
        get
        {
            return int.Parse(GetSetttingData("Gold", "0"));
        }
        set
        {
            SaveSetting("Gold", value.ToString());
        }
    }

    /// <summary>
    /// 广告操作
    /// </summary>
    public static bool IsBuyAd
    {
        get
        {
            // bool.ToString writes "True" or "False", so this exact comparison reads back what the
            // setter stored; with no entry, the default makes it false.
            return GetSetttingData("BuyAd", "False") == "True";
        }
        set
        {
            SaveSetting("BuyAd", value.ToString());
        }
    }

    /// <summary>
    /// 是否评价
    /// </summary>
    public static bool IsAppraise
    {
        get
        {
            return GetSetttingData("Appraise", "False") == "True";
        }
        set
        {
            SaveSetting("Appraise", value.ToString());
        }
    }

    /// <summary>
    /// 声音开启
    /// </summary>
    public static bool IsOpenSound
    {
        get
        {
            // Because the default is "True", sound counts as on until a value is saved.
            return GetSetttingData("OpenSound", "True") == "True";
        }
        set
        {
            SaveSetting("OpenSound", value.ToString());
        }
    }

    /// <summary>
    /// 语言
    /// </summary>
    public static int Language
    {
        get
        {
            // Gives -1 when no language has been saved.
            return int.Parse(GetSetttingData("Language", "-1"));
        }
        set
        {
            SaveSetting("Language", value.ToString());
        }
    }

    /// <summary>
    /// 上一次进入的关卡
    /// </summary>
    public static int LastMission
    {
        get
        {
            return int.Parse(GetSetttingData("LastMission", "-1"));
        }
        set
        {
            SaveSetting("LastMission", value.ToString());
        }
    }

    /// <summary>
    /// 解锁的大关卡
    /// </summary>
    public static int ChapterIndex
    {
        get
        {
            // Unlike the other properties, this one lives in the mission dictionary, so it reads
            // from the currently loaded mission file. The int literal 1 selects the int overload
            // of GetMissionData. Setting it goes through SaveMissionData, so it also counts toward
            // the unlock ad.
            return GetMissionData("Chapter", 1);
        }
        set
        {
            SaveMissionData("Chapter", value.ToString());
        }
    }

    /// <summary>
    /// 广告播放了几次(次数控制)
    /// </summary>
    public static int MissionShowAdCount
    {
        get
        {
            return int.Parse(GetSetttingData("MissionShowAdCount", "0"));
        }
        set
        {
            SaveSetting("MissionShowAdCount", value.ToString());
        }
    }

    /// <summary>
    /// 解谜状态可解锁次数
    /// </summary>
    public static int UnLockMitiAdCount
    {
        get
        {
            return int.Parse(GetSetttingData("UnLockMitiAdCount", "0"));
        }
        set
        {
            SaveSetting("UnLockMitiAdCount", value.ToString());
        }
    }
    #endregion
    #region 游戏实时数据
    /// <summary>
    /// 此关卡中已获得道具的信息
    /// </summary>
    public static List<string> m_BagData
    {
        // Only this class replaces these collections; callers can still change their contents.
        get;
        private set;
    }

    /// <summary>
    /// 此关卡全部保存的信息
    /// </summary>
    public static Dictionary<string, string> m_MissionDic
    {
        get;
        private set;
    }

    public static Dictionary<string, string[]> m_BagItemDic
    {
        get;
        private set;
    }

    /// <summary>
    /// Maps each chat key to its paragraph entries, split on ';' by InitChatsData.
    /// </summary>
    public static Dictionary<string, string[]> m_ChatParagraphDic
    {
        get;
        private set;
    }

    /// <summary>
    /// Holds, by reference, whatever dictionary the caller passes to InitChatsManData.
    /// </summary>
    public static Dictionary<string, int> m_ChatManDic
    {
        get;
        private set;
    }

    /// <summary>
    /// 全部的设置数据信息
    /// </summary>
    public static Dictionary<string, string> m_SettingDic
    {
        get;
        private set;
    }

    public static bool IsShowBuyOne;

    public static bool ServerBackInfo;

    public static long ServerTime;

    /// <summary>
    /// Counts mission and operation saves since the last unlock ad; see SaveMissionData.
    /// </summary>
    public static int unLockCount;
    #endregion

    #region 存档逻辑
    static string m_MissionFileName;
    static string m_BagFileName;

    /// <summary>
    /// 初始化
    /// </summary>
    public static void Init()
    {
        InitSettingData();
        InitBagItemDic();
        InitChatsData();
        TipManager.Instance.Init("TipConfig", "Tipsword");
        SkipManager.Instance.Init("SkipConfig");
    }

    /// <summary>
    /// 传入关卡值，获取此关卡存储信息
    /// </summary>
    /// <param name="MissionIndex"></param>
    public static void GetMissionDatas(int MissionIndex)
    {
        // The file names come from the MissionName member for this index. An index with no member
        // gives its digits, so 99 reads "99" and "99Bag".
        m_MissionFileName = ((MissionName)MissionIndex).ToString();
        m_BagFileName = m_MissionFileName + "Bag";
        // Both loads read the file names set just above, so those assignments must come first.
        InitBagData();
        InitMissionData();
    }
    /// <summary>
    /// 传入关卡值，清除此关卡存储信息
    /// </summary>
    /// <param name="MissionIndex"></param>
    public static void ClearMissionDatas(int MissionIndex)
    {
        string _MissionFileName = ((MissionName)MissionIndex).ToString();
        string _BagFileName = _MissionFileName + "Bag";
        // Only the files are deleted; m_MissionDic and m_BagData keep their contents until they
        // are reloaded or replaced.
        FileManager.DeleteFile(_MissionFileName);
        FileManager.DeleteFile(_BagFileName);
    }

    public static void InitBagItemDic()
    {
        TextAsset textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "BagItems");
        GameDatas datas = JsonUtility.FromJson<GameDatas>(textAsset.text);
        m_BagItemDic = new Dictionary<string, string[]>();
        for (int i = 0; i < datas.Infos.Length; i++)
        {
            // Column 0 is the item name and the key, and a repeated name makes Add throw. The
            // whole row is kept for GetItemInfo.
            m_BagItemDic.Add(datas.Infos[i].Texts[0], datas.Infos[i].Texts);
        }
    }

    public static ItemInfo GetItemInfo(string ItemName)
    {
        string[] values;
        if (m_BagItemDic.TryGetValue(ItemName, out values))
        {
            // Row columns used here: 1 is the sprite name, 2 is the ItemType as an integer, and 3
            // is an optional large sprite name that is skipped when empty.
            ItemInfo info = new ItemInfo(ItemName, (ItemType)int.Parse(values[2]));
            info.m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, values[1]);
            if (!string.IsNullOrEmpty(values[3]))
            {
                info.m_BigSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, values[3]);
            }
            return info;
        }

        Debug.LogError("没有道具:" + ItemName + "的信息");
        // An unknown name logs an error, and the caller receives null.
        return null;
    }

    /// <summary>
    /// 读取设置数据
    /// </summary>
    public static void InitSettingData()
    {
        SerializationDictionary<string, string> saveData = null;
        try
        {
            // A missing file reads as an empty string. A null result and a parse exception both
            // end with an empty dictionary, and an exception also logs and shows a floating
            // message.
            saveData = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile("Setting"));
        }
        catch (Exception e)
        {
            Debug.LogError("设置存档损坏！" + e);
            UIRoot.Instance.ShowFloatingText("设置存档损坏！", true);
        }

        if (saveData == null)
        {
            m_SettingDic = new Dictionary<string, string>();
        }
        else
        {
            m_SettingDic = saveData.ToDictionary();
        }
    }

    /// <summary>
    /// 获取字符串数据
    /// </summary>
    /// <param name="Key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static string GetSetttingData(string Key, string defaultValue = "")
    {
        string outStr;
        if (m_SettingDic.TryGetValue(Key, out outStr))
        {
            return outStr;
        }
        return defaultValue;
    }
    /// <summary>
    /// 获取Int数据
    /// </summary>
    /// <param name="Key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static int GetSetttingInt(string Key, int defaultValue = 0)
    {
        string outStr;
        int intValue = 0;
        if (m_SettingDic.TryGetValue(Key, out outStr))
        {
            // A stored value that does not parse gives 0, not defaultValue: "abc" with default 5
            // returns 0.
            int.TryParse(outStr, out intValue);
            return intValue;
        }
        return defaultValue;
    }
    /// <summary>
    /// 获取bool数据
    /// </summary>
    /// <param name="Key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static bool GetSetttingData(string Key, bool defaultValue = false)
    {
        string outStr;
        if (m_SettingDic.TryGetValue(Key, out outStr))
        {
            // Any non-empty stored text counts as true, except "False" as bool.ToString writes it.
            return !string.IsNullOrEmpty(outStr) && outStr != false.ToString();
        }
        return defaultValue;
    }

    /// <summary>
    /// 保存设置数据
    /// </summary>
    /// <param name="Key"></param>
    /// <param name="Value"></param>
    public static void SaveSetting(string Key, string Value)
    {
        if (m_SettingDic.ContainsKey(Key))
        {
            m_SettingDic[Key] = Value;
        }
        else
        {
            m_SettingDic.Add(Key, Value);
        }

        // Each change serializes the whole dictionary and replaces the file. The WriteFile result
        // is ignored, so the in-memory value stands even if the write fails.
        string str = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_SettingDic));
        FileManager.WriteFile("Setting", str);
    }

    /// <summary>
    /// 获得聊天段落数据
    /// </summary>
    public static void InitChatsData()
    {
        m_ChatParagraphDic = new Dictionary<string, string[]>();
        TextAsset textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "Chats");
        GameDatas datas = JsonUtility.FromJson<GameDatas>(textAsset.text);
        for (int i = 0; i < datas.Infos.Length; i++)
        {
            // Column 1 holds the paragraph entries joined by ';', so "a;b;c" becomes three
            // entries. Column 0 is the key, and a repeated key makes Add throw.
            var _paragraph = datas.Infos[i].Texts[1].Split(';');
            m_ChatParagraphDic.Add(datas.Infos[i].Texts[0], _paragraph);
        }
    }

    /// <summary>
    /// 存储聊天人物数据
    /// </summary>
    /// <param name="Data"></param>
    public static void InitChatsManData(Dictionary<string, int> Data)
    {
        m_ChatManDic = Data;
    }

    /// <summary>
    /// 加载道具存档
    /// </summary>
    public static void InitBagData()
    {
        SerializationList<string> saveData = null;
        try
        {
            // m_BagFileName is set by GetMissionDatas. With a missing or damaged file, the bag
            // starts empty, as with settings.
            saveData = JsonUtility.FromJson<SerializationList<string>>(FileManager.ReadFile(m_BagFileName));
        }
        catch (Exception e)
        {
            Debug.LogError("道具存档信息损坏！" + e);
            UIRoot.Instance.ShowFloatingText("道具存档信息损坏！", true);
        }

        if (saveData == null)
        {
            m_BagData = new List<string>();
        }
        else
        {
            m_BagData = saveData.ToList();
        }
    }

    /// <summary>
    /// 保存获得道具
    /// </summary>
    /// <param name="Key"></param>
    public static void SaveGetBagData(string Key)
    {
        // Duplicates are allowed, so the same key can appear in the list more than once.
        m_BagData.Add(Key);
        string str = JsonUtility.ToJson(new SerializationList<string>(m_BagData));
        FileManager.WriteFile(m_BagFileName, str);
    }
    public static void SaveUseBagData(string Key)
    {
        // List.Remove drops only the first match, so ["a","a"] becomes ["a"]. A key that is not
        // present changes nothing, but the file is still rewritten.
        m_BagData.Remove(Key);
        string str = JsonUtility.ToJson(new SerializationList<string>(m_BagData));
        FileManager.WriteFile(m_BagFileName, str);
    }
    /// <summary>
    /// 加载关卡存档
    /// </summary>
    public static void InitMissionData()
    {
        SerializationDictionary<string, string> saveData = null;
        try
        {
            saveData = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile(m_MissionFileName));
        }
        catch (Exception e)
        {
            Debug.LogError("关卡存档损坏！" + e);
            UIRoot.Instance.ShowFloatingText("关卡存档损坏！", true);
        }

        if (saveData == null)
        {
            m_MissionDic = new Dictionary<string, string>();
        }
        else
        {
            m_MissionDic = saveData.ToDictionary();
        }
    }

    /// <summary>
    /// 清除关卡存档
    /// </summary>
    public static void ClearMissionData()
    {
        // Only memory is cleared; the mission file keeps its data until the next save overwrites
        // it.
        m_MissionDic = new Dictionary<string, string>();
    }

    public static int GetMissionData(string Key, int defaultValue = 0)
    {
        string outStr;
        if (m_MissionDic.TryGetValue(Key, out outStr))
        {
            // int.Parse throws if the stored text is not an integer, for example a value saved for
            // the float overload.
            return int.Parse(outStr);
        }
        return defaultValue;
    }

    public static float GetMissionData(string Key, float defaultValue = 0)
    {
        string outStr;
        if (m_MissionDic.TryGetValue(Key, out outStr))
        {
            // Throws if the stored text does not parse as a number.
            return float.Parse(outStr);
        }
        return defaultValue;
    }

    public static void SaveMissionData(string Key, string value)
    {
        unLockCount++;
        if (m_MissionDic.ContainsKey(Key))
        {
            m_MissionDic[Key] = value;
        }
        else
        {
            m_MissionDic.Add(Key, value);
        }

        string str = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_MissionDic));
        FileManager.WriteFile(m_MissionFileName, str);
        // Once ten saves have accumulated, each further save asks for an ad. The counter resets
        // only when ShowUnlockAd actually shows one, so with no allowance left or no ad ready,
        // every later save tries again.
        if (unLockCount >= 10)
        {
            ShowUnlockAd();
        }
    }

    static void ShowUnlockAd()
    {
        if (UnLockMitiAdCount > 0 && AdUtil.Instance.IsinterstitialReady())
        {
            // Going through the property writes the reduced allowance to the settings file at
            // once.
            UnLockMitiAdCount--;
            AdManager.Instance.ShowInterstitialAd_WaitTime(false);
            unLockCount = 0;
        }
    }

    public static bool GetOpreationData(string Key)
    {
        string outStr;
        if (m_MissionDic.TryGetValue(Key, out outStr))
        {
            // Only the exact text "1" counts as set, and SaveOperationData writes nothing else.
            return outStr == "1";
        }
        return false;
    }

    /// <summary>
    /// Uses the same save path as SaveMissionData, including the counter and the ad check, with the
    /// value fixed to "1".
    /// </summary>
    public static void SaveOperationData(string Key)
    {
        unLockCount++;
        if (m_MissionDic.ContainsKey(Key))
        {
            m_MissionDic[Key] = "1";
        }
        else
        {
            m_MissionDic.Add(Key, "1");
        }

        string str = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_MissionDic));
        FileManager.WriteFile(m_MissionFileName, str);
        if (unLockCount >= 10)
        {
            ShowUnlockAd();
        }
    }
    #endregion
}
