/*
 * Loads a table of gold costs per ID from a JSON text asset in the gamedatas bundle and answers
 * cost lookups. A static constructor creates the single SkipManager on its own GameObject, which
 * is kept across scene loads. Init must run before GetSkipGold can return a real value. A lookup
 * returns -1 when no table is loaded or the ID is absent; otherwise it picks the free or the
 * normal price according to the current SDK type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class SkipManager : MonoBehaviour
{
    static SkipManager m_Instance;
    SkipConfig m_SkipData;

    /// <summary>
    /// Runs once, on first use of the type. If creating the component throws UnityException,
    /// m_Instance stays null, and Instance logs a warning on each access and returns null.
    /// </summary>
    static SkipManager()
    {
        try
        {
            GameObject mgr = new GameObject("SkipManager");
            
            m_Instance = mgr.AddComponent<SkipManager>();
            DontDestroyOnLoad(mgr);
        }
        catch (UnityException)
        {
            Debug.LogWarning("It looks like you have the SkipManager on a GameObject in your scene. Please remove the script from your scene.");
        }
    }

    public static SkipManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                Debug.LogWarning(" SkipManager is NUll");
            }
            return m_Instance;
        }
    }

    public void Init(string fileName)
    { 
        //从assetbundle里面取
        TextAsset textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, fileName);
        SkipConfig skipData = null;
        if (textAsset != null)
        {
            try
            {
                skipData = JsonUtility.FromJson<SkipConfig>(textAsset.text);
            }
            catch (Exception)
            {
                Debug.LogError("跳过配置文件错误!");
                // A parse failure returns here and keeps any table loaded earlier. A missing asset
                // instead falls through and sets m_SkipData to null, so GetSkipGold then returns
                // -1.
                return;
            }
        }

        m_SkipData = skipData;

    }

    public int GetSkipGold(string ID)
    {
        if (m_SkipData != null)
        {
            return m_SkipData.GetGold(ID);
        }
        return -1;
    }

}

[Serializable]
public class SkipConfig
{
    public List<SkipInfo> skipConfig;

    public int GetGold(string ID)
    {
        // Stops at the first entry whose ID matches, so later entries with the same ID are never
        // read.
        for (int i = 0; i < skipConfig.Count; i++)
        {
            if (skipConfig[i].ID == ID)
            {
                if (NorvarioSDK.SdkType() == IAPTYPE.Free)
                {
                    return skipConfig[i].UseGold_Free;
                }
                else {
                    return skipConfig[i].UseGold;
                }
            }
        }
        return -1;
    }
}

[Serializable]
public class SkipInfo
{
    /// 跳过引导id    
    public string ID;
    /// 跳过使用金币(线上数据)
    public int UseGold;
    public int UseGold_Free;
    //备注  
    public string Des;
}
