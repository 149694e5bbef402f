/*
 * Holds the tip configuration, the localized tip texts and the list of tip IDs the player has
 * bought. Init(string, string) loads the config and text JSON from the gamedatas bundle, and the
 * TextAsset overload also reads the saved list of bought tips from the "GameTips" file. Each tip
 * ID carries its mission number before the first underscore, and both mission filters parse it
 * from there. A purchase appends one ID and rewrites the whole saved list, and SortGameTips
 * reorders that list as strings.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TipManager : MonoBehaviour
{

    static TipManager m_Instance;
    TipData m_TipData;
    Tipsword m_Tipsword;

    List<string> m_GameTips;

    /// <summary>
    /// Runs once, on first use of the type. If creating the component fails with UnityException,
    /// m_Instance stays null and Instance returns null with a warning.
    /// </summary>
    static TipManager()
    {
        try
        {
            GameObject mgr = new GameObject("TipManager");

            m_Instance = mgr.AddComponent<TipManager>();
            DontDestroyOnLoad(mgr);
        }
        catch (UnityException)
        {
            Debug.LogWarning("It looks like you have the TipManager on a GameObject in your scene. Please remove the script from your scene.");
        }
    }

    public static TipManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                Debug.LogWarning(" TipManager is NUll");
            }
            return m_Instance;
        }
    }

    public void Init(TextAsset textAsset)
    {
        TipData tipData = null;
        if (textAsset != null)
        {
            try
            {
                tipData = JsonUtility.FromJson<TipData>(textAsset.text);
            }
            catch (Exception)
            {
                Debug.LogError("提示配置文件错误!");
                // A parse failure returns before the saved list is read, so m_TipData and
                // m_GameTips keep their earlier values. A null asset instead sets m_TipData to
                // null and goes on to load the saved list.
                return;
            }
        }

        m_TipData = tipData;

        //已购买过的提示ID
        string savedGameTip = FileManager.ReadFile(GameTipSavePath);
        try
        {
            // Any failure while reading or parsing the saved list is caught and logged. If
            // m_GameTips is still null afterwards, the check below replaces it with an empty list.
            m_GameTips = JsonUtility.FromJson<SerializationList<string>>(savedGameTip).ToList();

            //比较
            m_GameTips.Sort((a, b) =>
            {
                // This is string order, not numeric order, so "3_10" sorts before "3_2".
                return a.CompareTo(b);
            });
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }

        if (m_GameTips == null)
        {
            m_GameTips = new List<string>();
        }
    }

    const string GameTipSavePath = "GameTips";

    /// <summary>
    /// 前面的tipConfigName  tipword是tiprecord_1.txt 后面的是tiprecord_word_xx.txt
    /// </summary>
    public void Init(string tipConfigName, string tipwordName)
    {

        TextAsset asset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, tipConfigName);
        // The word file is loaded even when the config Init has returned early on a parse error.
        Init(asset);

        asset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, tipwordName);
        InitTipWord(asset);
    }

    void InitTipWord(TextAsset textAsset)
    {
        Tipsword tipsword = null;
        if (textAsset != null)
        {
            try
            {
                tipsword = JsonUtility.FromJson<Tipsword>(textAsset.text);
            }
            catch (Exception)
            {
                Debug.LogError("提示多语言配置文件错误!");
                return;
            }
        }

        m_Tipsword = tipsword;
    }

    public void ClearData()
    {
        // Clears only the in-memory list; the saved file is not rewritten here.
        m_GameTips.Clear();
    }

    /// <summary>
    /// 获取当前关卡的配置提示
    /// </summary>
    public List<TipsInfo> GetNowMissionAllTipsInfo(int mission)
    {
        List<TipsInfo> getlist = new List<TipsInfo>();
        // The config must be loaded first, because m_TipData is read here without a null check.
        for (int i = 0; i < m_TipData.tipConfig.Count; i++)
        {
            if (m_TipData.tipConfig[i].GetMissionId() == mission)
            {
                getlist.Add(m_TipData.tipConfig[i]);
            }
        }
        if (getlist.Count > 0)
        {
            return getlist;
        }
        // Returns null rather than an empty list when the mission has no tips, so callers check
        // for null.
        return null;
    }

    /// <summary>
    /// 获取当前关卡已购买的提示
    /// </summary>
    public List<string> GetMissionAreadyBuyTips(int mission)
    {
        List<string> alreadyBuyTipIds = new List<string>();
        for (int i = 0; i < m_GameTips.Count; i++)
        {
            string gametip = m_GameTips[i];
            // The ID "3_2" gives the prefix "3", which is mission 3. A prefix that is not a number
            // parses to 0, so such IDs match mission 0.
            string[] headAndTail = gametip.Split('_');
            string start = headAndTail[0];
            int missionId = 0;
            int.TryParse(start, out missionId);
            if (missionId == mission)
            {
                alreadyBuyTipIds.Add(gametip);
            }
        }


        return alreadyBuyTipIds;
    }

    public void SortGameTips()
    {
        m_GameTips.Sort((a, b) =>
        {
            return a.CompareTo(b);
        });
    }

    public bool IsUnLock(string ID)
    {
        for (int i = 0; i < m_GameTips.Count; i++)
        {
            if (m_GameTips[i] == ID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A duplicate ID is logged and nothing is written. Otherwise the ID is appended, left unsorted
    /// until SortGameTips, and the full list is saved as JSON. The method returns true in both
    /// cases.
    /// </summary>
    bool AddUnLock(string ID)
    {
        bool isHaveBuy = false;
        for (int i = 0; i < m_GameTips.Count; i++)
        {
            if (m_GameTips[i] == ID)
            {
                Debug.LogError("=====当前提示已经购买过了:"+ID+"======");
                isHaveBuy = true;
                break;
            }
        }
        
        if (!isHaveBuy)
        {
            m_GameTips.Add(ID);

            string saveData = JsonUtility.ToJson(new SerializationList<string>(m_GameTips));
            FileManager.WriteFile(GameTipSavePath, saveData);
        }

        return true;
    }

    static public void AddUnLockTip(string ID)
    {
        TipManager.Instance.AddUnLock(ID);
    }

    public TipsInfo GetTipInfoByID(string id)
    {
        return m_TipData.GetTipInfoByID(id);
    }

    public string GetTipWord(string id) {
        return m_Tipsword.GetTipWord(id);
    }

}

[Serializable]
public class TipData
{
    public List<TipsInfo> tipConfig;

    public TipsInfo GetTipInfoByID(string id)
    {
        for (int i = 0; i < tipConfig.Count; i++)
        {
            if (tipConfig[i].ID == id)
            {
                return tipConfig[i];
            }
        }

        return null;
    }

    public void RemoveTipInfoByID(string id)
    {
        // Removes only the first entry with a matching ID.
        for (int i = 0; i < tipConfig.Count; i++)
        {
            if (tipConfig[i].ID == id)
            {
                tipConfig.RemoveAt(i);
                break;
            }
        }
    }
}


[Serializable]
public class TipsInfo
{
    /// <summary>
    /// 提示id
    /// </summary>
    public string ID;
    /// <summary>
    /// 图纸名
    /// </summary>
    public string PicName;
    public int UseGold;
    public int UseGold_Free;

    /// <summary>
    /// 解锁条件(中间用,连接)
    /// </summary>
    public string Condition;

    /// <summary>
    /// 提示出现的界面
    /// </summary>
    public string InScene;

    /// <summary>
    /// 文本描述
    /// </summary>
    public string Des;
    /// <summary>
    /// The price depends on the SDK type at the moment of the call: UseGold_Free when the type is
    /// Free, UseGold otherwise.
    /// </summary>
    public int Gold
    {
        get
        {
            if (NorvarioSDK.SdkType() == IAPTYPE.Free)
            {
                return UseGold_Free;
            }
            else {
                return UseGold;
            }
        }
    }

    /// <summary>
    /// Uses the same prefix rule as GetMissionAreadyBuyTips: "12_1" gives 12, and a prefix that is
    /// not a number gives 0.
    /// </summary>
    public int GetMissionId()
    {
        string[] headAndTail = ID.Split('_');
        string start = headAndTail[0];
        int missionId = 0;
        int.TryParse(start, out missionId);
        return missionId;
    }
}
[Serializable]
public class Tipsword
{
    public List<Tipword> tipsword;

    /// <summary>
    /// Language 1 returns TextCN, language 6 returns TextJP, and any other value returns TextEN. An
    /// ID with no entry returns string.Empty.
    /// </summary>
    public string GetTipWord(string ID)
    {
        for (int i = 0; i < tipsword.Count; i++)
        {
            if (tipsword[i].ID == ID)
            {
                if (GameDataManager.Language == 1)
                {
                    return tipsword[i].TextCN;
                }
                else if (GameDataManager.Language == 6)
                {
                    return tipsword[i].TextJP;
                }
                else
                {
                    return tipsword[i].TextEN;
                }
            }
        }

        return string.Empty;
    }
}
[Serializable]
public class Tipword
{
    /// <summary>
    /// 提示id
    /// </summary>
    public string ID;
    /// <summary>
    /// 中文
    /// </summary>
    public string TextCN;
    /// <summary>
    ///英语
    /// </summary>
    public string TextEN;

    /// <summary>
    ///日文
    /// </summary>
    public string TextJP;


}
