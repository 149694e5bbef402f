/*
 * Hint window in which each mission has a list of tips; each tip is bought once with gold and can
 * then be viewed as an image. Init parses the TipConsume data into per-mission costs and text IDs.
 * Open calls EnterMission, which fills a reusable pool of TipItem rows for the current mission. A
 * row click opens the tip if the setting "Level{mission}Tip{index}" is saved. Otherwise it asks
 * for a gold confirmation, and that callback saves the key and opens the tip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parallel arrays for one mission: costs and name text IDs share the tip index.
/// </summary>
public class TipConsume
{
    public int[] m_TipConsumes;
    public string[] m_TipNamesID;
}
public class Window_Tips : WindowBase
{
    public Image m_TipPic;
    public Text m_TitleText;
    public Text m_TitleText2;
    public Text m_GoldCountText;
    public RectTransform m_TipItemContent;
    public RectTransform m_TipPicContent;
    public GameObject m_SelectionPanel;
    public GameObject m_TipPanel;
    public GameObject m_TipItemPrefab;

    /// <summary>
    /// Only grows; rows are reused across missions, and pool index equals tip index, which the
    /// click listeners rely on.
    /// </summary>
    private List<TipItem> m_TipItemPool = new List<TipItem>();
    /// <summary>
    /// -1 marks that no mission's rows have been built yet.
    /// </summary>
    private int m_NowMission = -1;
    private TipConsume[] m_TipConsumeInfo;
    private AspectRatioFitter m_AspectRatioFitter;
    private int m_NowLanguage;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_AspectRatioFitter = m_TipPic.GetComponent<AspectRatioFitter>();
        TextAsset textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "TipConsume");
        GameDatas gameData = JsonUtility.FromJson<GameDatas>(textAsset.text);
        // Data row i describes mission index i, which EnterMission uses directly as an array
        // index.
        m_TipConsumeInfo = new TipConsume[gameData.Infos.Length];
        for (int i = 0; i < gameData.Infos.Length; i++)
        {
            TipConsume newInfo = new TipConsume();
            m_TipConsumeInfo[i] = newInfo;

            // Costs are separated by semicolons, so "10;20;30" becomes [10, 20, 30]; int.Parse
            // throws on an empty or non-numeric entry.
            string[] TipConsumesStr = gameData.Infos[i].Texts[1].Split(';');
            newInfo.m_TipConsumes = new int[TipConsumesStr.Length];
            for (int j = 0; j < TipConsumesStr.Length; j++)
            {
                newInfo.m_TipConsumes[j] = int.Parse(TipConsumesStr[j]);
            }
            newInfo.m_TipNamesID = gameData.Infos[i].Texts[2].Split(';');
        }
    }
    public override void Open()
    {
        base.Open();
        RefreshLanguage();
        EnterMission();
        m_GoldCountText.text = GameDataManager.Gold.ToString();
        m_TipPanel.SetActive(false);
        m_SelectionPanel.SetActive(true);
    }
    public void RefreshLanguage()
    {
        if (m_NowLanguage == GameDataManager.Language)
        {
            return;
        }
        m_TitleText.SetText(TextID.TipTitle);
        m_TitleText2.text = m_TitleText.text;

        for (int i = 0; i < m_TipItemPool.Count; i++)
        {
            m_TipItemPool[i].RefreshName();
        }
        m_NowLanguage = GameDataManager.Language;
    }
    public void EnterMission()
    {
        // Same mission as last time, so the rows and the scroll position stay as they were.
        if (MissionManager.Instance.m_MissionNow.m_MissionName == (MissionName)m_NowMission)
        {
            return;
        }
        m_NowMission = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
        m_TipItemContent.anchoredPosition = Vector2.zero;
        int i = 0;
        // More tips than pooled rows: every pooled row is reinitialized, then the rest are
        // created. With a pool of 3 and 5 tips, rows 0–2 are reused and rows 3–4 are created.
        if (m_TipConsumeInfo[m_NowMission].m_TipConsumes.Length > m_TipItemPool.Count)
        {
            for (; i < m_TipItemPool.Count; i++)
            {
                Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Level" + m_NowMission + "Cover" + i);
                if (GameDataManager.GetSetttingData("Level" + m_NowMission + "Tip" + i, false))
                {
                    // Unlocked tips are initialized without a cost; locked ones also get their
                    // gold price.
                    m_TipItemPool[i].InitTip(sprite, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i]);
                }
                else
                {
                    m_TipItemPool[i].InitTip(sprite, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i], m_TipConsumeInfo[m_NowMission].m_TipConsumes[i]);
                }
            }
            if (i < m_TipConsumeInfo[m_NowMission].m_TipConsumes.Length)
            {
                for (; i < m_TipConsumeInfo[m_NowMission].m_TipConsumes.Length; i++)
                {
                    // i is declared outside the loop, so a lambda capturing it would see its final
                    // value; temp fixes the index for this row.
                    var temp = i;
                    Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Level" + m_NowMission + "Cover" + i);
                    var tip = GameObject.Instantiate(m_TipItemPrefab).GetComponent<TipItem>();
                    tip.transform.SetParent(m_TipItemContent, false);
                    if (GameDataManager.GetSetttingData("Level" + m_NowMission + "Tip" + i, false))
                    {
                        tip.InitTip(sprite, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i]);
                    }
                    else
                    {
                        tip.InitTip(sprite, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i], m_TipConsumeInfo[m_NowMission].m_TipConsumes[i]);
                    }
                    // Listeners are added only when a row is created, so a reused row keeps its
                    // original index.
                    tip.m_Button.onClick.AddListener(delegate ()
                    {
                        Btn_ItemClick(temp);

                    });
                    m_TipItemPool.Add(tip);
                }
            }

        }
        else
        {
            // The pool is at least as large: the first rows are reused and the extras hidden. With
            // a pool of 6 and 4 tips, rows 0–3 are reinitialized and rows 4–5 hidden.
            for (; i < m_TipConsumeInfo[m_NowMission].m_TipConsumes.Length; i++)
            {
                var temp = i;
                Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Level" + m_NowMission + "Cover" + i);
                if (GameDataManager.GetSetttingData("Level" + m_NowMission + "Tip" + i, false))
                {
                    m_TipItemPool[i].InitTip(sprite, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i]);
                }
                else
                {
                    m_TipItemPool[i].InitTip(sprite, m_TipConsumeInfo[m_NowMission].m_TipNamesID[i], m_TipConsumeInfo[m_NowMission].m_TipConsumes[i]);
                }
            }

            for (; i < m_TipItemPool.Count; i++)
            {
                m_TipItemPool[i].gameObject.SetActive(false);
            }
        }
    }

    public void OpenTip(int index)
    {
        Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Level" + m_NowMission + "Tip" + index);
        m_TipPic.sprite = sprite;
        // The fitter keeps the sprite's proportions; a 1080×1920 rect gives 0.5625.
        m_AspectRatioFitter.aspectRatio = sprite.textureRect.width / sprite.textureRect.height;
        m_TipPicContent.anchoredPosition = Vector2.zero;
        m_SelectionPanel.SetActive(false);
        m_TipPanel.SetActive(true);
    }
    public void Btn_CloseTip()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        m_TipPanel.SetActive(false);
        m_SelectionPanel.SetActive(true);
    }
    public void Btn_ItemClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        if (GameDataManager.GetSetttingData("Level" + m_NowMission + "Tip" + index, false))
        {
            OpenTip(index);
        }
        else
        {
            // Gold is not checked or deducted here; UseGoldCallBack runs only if the confirmation
            // invokes it.
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowUseGoldConfirm(m_TipConsumeInfo[m_NowMission].m_TipConsumes[index], () =>
            {
                UseGoldCallBack(index);
            });
        }
    }
    public void Btn_BuyGold()
    {
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        // Opening the store first and then closing this window leaves the store showing;
        // Btn_CloseWindow also plays the button sound.
        Btn_CloseWindow();
    }
    private void UseGoldCallBack(int index)
    {
        // The unlock is saved first, so later clicks and rebuilt rows treat the tip as bought.
        // Pool index equals tip index, so the matching row is unlocked.
        GameDataManager.SaveSetting("Level" + m_NowMission + "Tip" + index, "1");
        OpenTip(index);
        m_TipItemPool[index].UnLockTip();
    }
}
