/*
 * Holds localised strings keyed by text id for the chosen language. Init picks a language index
 * from the system language when none is saved (-1). GetLanguageInfo then rebuilds the lookup from
 * two JSON tables in the gamedatas bundle and passes the chat groups to GameDataManager. GetText
 * reads from that lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager
{
    static LanguageManager m_Instance;
    public static LanguageManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LanguageManager();
            }
            return m_Instance;
        }
    }

    Dictionary<string, string> m_TextDic = new Dictionary<string, string>();

    Dictionary<string, string> m_SpriteDic = new Dictionary<string, string>();

    public void Init()
    {
        if (GameDataManager.Language == -1)
        {
            GameDataManager.Language = GetNowLanguage();
        }
        GetLanguageInfo();
    }

    /// <summary>
    /// Clears first, so it can be called again after the language changes. In each row, Texts[0] is
    /// the id and Texts[Language] is the translation. Dictionary.Add throws on a duplicate key, so
    /// ids must be unique across both tables.
    /// </summary>
    public void GetLanguageInfo()
    {
        m_SpriteDic.Clear();
        m_TextDic.Clear();
        TextAsset LanguageGameDatas = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "LanguageText");
        GameDatas gameDatas = JsonUtility.FromJson<GameDatas>(LanguageGameDatas.text);

        for (int i = 0; i < gameDatas.Infos.Length; i++)
        {
            m_TextDic.Add(gameDatas.Infos[i].Texts[0], gameDatas.Infos[i].Texts[GameDataManager.Language]);
        }

        LanguageGameDatas = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "ChatTexts");
        GameDatas gameDatas2 = JsonUtility.FromJson<GameDatas>(LanguageGameDatas.text);
        Dictionary<string, int> Group = new Dictionary<string, int>();
        for (int i = 0; i < gameDatas2.Infos.Length; i++)
        {
            m_TextDic.Add(gameDatas2.Infos[i].Texts[0], gameDatas2.Infos[i].Texts[GameDataManager.Language]);
            // Chat rows also carry an integer group in column 8, which must parse or int.Parse
            // throws.
            Group.Add(gameDatas2.Infos[i].Texts[0],int.Parse(gameDatas2.Infos[i].Texts[8]));
        }

        GameDataManager.InitChatsManData(Group);
    }


    /// <summary>
    /// Logs an error and returns null for an unknown id, because TryGetValue leaves the out value
    /// at its default.
    /// </summary>
    public string GetText(string id)
    {
        string s = string.Empty;
        if (!m_TextDic.TryGetValue(id, out s))
        {
            Debug.LogError(string.Format("ID = {0} Language Not Found", id));
        }
        return s;
    }

    public Sprite GetSpriteText(string id)
    {
        string s = null;
        if (!m_SpriteDic.TryGetValue(id, out s))
        {
            Debug.LogError(string.Format("ID = {0} Language Not Found", id));
        }
        Sprite sp = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, s);
        return sp;
    }


    //获取当前语系
    public int GetNowLanguage()
    {
        // Maps the system language to a text-table column: 1 for any Chinese, 2 to 7 as listed,
        // and 2 for anything else.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese://中文
                return 1;
            //English//英语
            case SystemLanguage.English:
                return 2;
            //German:德文
            case SystemLanguage.German:
                return 3;
            //Russian:俄罗斯
            case SystemLanguage.Russian:
                return 4;
            //French//法语
            case SystemLanguage.French:
                return 5;
            //Japanese:日语
            case SystemLanguage.Japanese:
                return 6;
            //Korean:韩语
            case SystemLanguage.Korean:
                return 7;
            default:
                return 2;
        }
    }
}
