/*
 * Creates, caches and switches mission views, and manages the panels and pop-ups above them. Init
 * preloads every mission prefab asynchronously. OpenMission reuses a cached instance or prefab,
 * and loads synchronously if the preload has not finished. Panels close in reverse order of
 * opening through a stack. Open pop-ups sit in a list whose last entry is the top one and drives
 * the shared pop background. Views are parented under panels taken from UIRoot, so UIRoot must be
 * initialised first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    static MissionManager m_Instance;
    public static MissionManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<MissionManager>();
            }
            return m_Instance;
        }
    }

    public RectTransform m_MissionPanel
    {
        get;
        private set;
    }
    public RectTransform m_PopPanel
    {
        get;
        private set;
    }

    public MissionBase m_MissionNow
    {
        get;
        private set;
    }

    Dictionary<string, BagPopBase> m_BagPopDic = new Dictionary<string, BagPopBase>();//Bag类型弹窗管理
    Dictionary<string, PopBase> m_PopDic = new Dictionary<string, PopBase>();//弹窗管理
    Dictionary<MissionName, MissionBase> m_MissionDic = new Dictionary<MissionName, MissionBase>();//关卡管理
    Dictionary<string, GameObject> m_MissionPrefabDic = new Dictionary<string, GameObject>();//预制体管理
    Stack<PanelBase> m_PanelCloseStacks = new Stack<PanelBase>();//面板关闭栈
    /// <summary>
    /// Open pop-ups in opening order. The last entry is the top one, and it is the one ClosePop
    /// closes.
    /// </summary>
    List<PopBase> m_OpenedPops = new List<PopBase>();
    public void Init()
    {
        m_MissionPanel = UIRoot.Instance.m_MissionPanel;
        m_PopPanel = UIRoot.Instance.m_PopPanel;
        string[] Names = System.Enum.GetNames(typeof(MissionName));
        // A load can finish after OpenMission has already stored a prefab it loaded synchronously,
        // so an existing key is kept.
        LoadFinishCallBack loadFinishCallBack = (Object asset) =>
        {
            lock (m_MissionPrefabDic)
            {
                if (m_MissionPrefabDic.ContainsKey(asset.name))
                {
                    return;
                }
                m_MissionPrefabDic.Add(asset.name, asset as GameObject);
            }
        };

        for (int i = 0; i < Names.Length; i++)
        {

            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, Names[i], loadFinishCallBack));
        }
    }

    /// <summary>
    /// Destroys and forgets every cached bag pop, mission and pop instance. The prefab cache is
    /// kept.
    /// </summary>
    public void ClearAll()
    {
        foreach (var item in m_BagPopDic)
        {
            Destroy(item.Value.gameObject);
        }
        foreach (var item in m_MissionDic)
        {
            Destroy(item.Value.gameObject);
        }
        foreach (var item in m_PopDic)
        {
            Destroy(item.Value.gameObject);
        }
        m_BagPopDic.Clear();
        m_MissionDic.Clear();
        m_PopDic.Clear();
        m_OpenedPops.Clear();
    }

    public void OpenMission(MissionName Name)
    {
        UIRoot.Instance.ShowLoading(true);
        if (m_MissionNow != null)
        {
            CloseMissionNow();
        }

        MissionBase mission;
        // One instance is built per mission name and reused, unless the mission destroys itself on
        // close.
        if (!m_MissionDic.TryGetValue(Name, out mission))
        {
            GameObject go;
            lock (m_MissionPrefabDic)
            {
                if (!m_MissionPrefabDic.TryGetValue(Name.ToString(), out go))
                {
                    go = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    m_MissionPrefabDic.Add(Name.ToString(), go);
                }
            }
            mission = Instantiate(go).GetComponent<MissionBase>();
            mission.transform.SetParent(m_MissionPanel, false);
            mission.Init(Name);
            m_MissionDic.Add(Name, mission);
        }
        m_MissionNow = mission;
        mission.Open();

        // Opening a mission also shows the armed first-purchase offer and resets the launch
        // counter.
        if(GameDataManager.IsShowBuyOne)
        {
            GameDataManager.IsShowBuyOne = false;
            GameDataManager.SaveSetting("GoInGameCount", "0");
            Window_FirstBuy.OpenWindow();
        }

    }

    /// <summary>
    /// Requires an open mission, since m_MissionNow is used without a null check. A mission with
    /// m_CloseDestroy set leaves the cache, so the next OpenMission builds a fresh one.
    /// </summary>
    public void CloseMissionNow()
    {
        m_MissionNow.Close();
        if (m_MissionNow.m_CloseDestroy)
        {
            m_MissionDic.Remove(m_MissionNow.m_MissionName);
            Destroy(m_MissionNow.gameObject);
        }
        m_MissionNow = null;
    }

    #region 面板管理
    /// <summary>
    /// When the first entry of m_IsDrakOpenClose is set, the panel opens inside the ShowBlack
    /// callback and HideBlack follows.
    /// </summary>
    public void OpenPanel(PanelBase PanelBase)
    {
        m_PanelCloseStacks.Push(PanelBase);
        if (PanelBase.m_IsDrakOpenClose[0])
        {
            UIRoot.Instance.ShowBlack(false, () =>
            {
                PanelBase.Open();
                UIRoot.Instance.HideBlack(false, null);
            });
        }
        else
        {
            PanelBase.Open();
        }
    }
    /// <summary>
    /// Closes the most recently opened panel. The stack must not be empty, or Pop throws.
    /// </summary>
    public void ClosePanel()
    {
        PanelBase PanelBase = m_PanelCloseStacks.Pop();
        if (PanelBase.m_IsDrakOpenClose[0])
        {
            UIRoot.Instance.ShowBlack(false, () =>
            {
                PanelBase.Close();
                UIRoot.Instance.HideBlack(false, null);
            });
        }
        else
        {
            PanelBase.Close();
        }
    }
    public void CloseAllPanel()
    {
        while (m_PanelCloseStacks.Count > 0)
        {
            m_PanelCloseStacks.Pop().Close();
        }
    }
    #endregion

    #region 弹窗管理
    /// <summary>
    /// Pops are registered by object name and reparented only the first time. Reopening a pop moves
    /// it to the end of the list, so it becomes the top one.
    /// </summary>
    public void OpenPop(PopBase PopBase)
    {
        if (!m_PopDic.ContainsKey(PopBase.name))
        {
            m_PopDic.Add(PopBase.name, PopBase);
            PopBase.transform.SetParent(m_PopPanel, false);
        }

        m_OpenedPops.Remove(PopBase);
        m_OpenedPops.Add(PopBase);
        bool IsFG = false;
        // The background flag is on if any open pop wants it. For example, pops with m_ShowFg
        // false and true give true.
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            IsFG |= m_OpenedPops[i].m_ShowFg;
        }
        UIRoot.Instance.ShowPops(IsFG, PopBase.GetComponent<RectTransform>().sizeDelta);

        PopBase.Open();
    }
    public void OpenBagPop(string BagPopName)
    {
        BagPopBase BagPopBase;

        if (!m_BagPopDic.TryGetValue(BagPopName, out BagPopBase))
        {
            GameObject go = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, BagPopName);
            BagPopBase = Instantiate(go).GetComponent<BagPopBase>();
            m_BagPopDic.Add(BagPopName, BagPopBase);
            BagPopBase.Init(BagPopName);

            BagPopBase.transform.SetParent(m_PopPanel, false);
        }


        m_OpenedPops.Remove(BagPopBase);
        m_OpenedPops.Add(BagPopBase);
        bool IsFG = false;
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            IsFG |= m_OpenedPops[i].m_ShowFg;
        }
        UIRoot.Instance.ShowPops(IsFG, BagPopBase.GetComponent<RectTransform>().sizeDelta);

        BagPopBase.Open();
    }
    /// <summary>
    /// At least one pop must be open. When none remain, the background is hidden. Otherwise it is
    /// recomputed from the pops left and sized to the new top pop.
    /// </summary>
    public void ClosePop()
    {
        m_OpenedPops[m_OpenedPops.Count - 1].Close(); m_OpenedPops.RemoveAt(m_OpenedPops.Count - 1);
        if (m_OpenedPops.Count <= 0)
        {
            UIRoot.Instance.HidePops();
        }
        else
        {
            bool IsFG = false;
            for (int i = 0; i < m_OpenedPops.Count; i++)
            {
                IsFG |= m_OpenedPops[i].m_ShowFg;
            }
            UIRoot.Instance.ShowPops(IsFG, m_OpenedPops[m_OpenedPops.Count - 1].GetComponent<RectTransform>().sizeDelta);
        }
    }
    /// <summary>
    /// Closes pops without destroying them, so they stay registered and can be reopened.
    /// </summary>
    public void CloseAllPop()
    {
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            m_OpenedPops[i].Close();
        }
        m_OpenedPops.Clear();
        UIRoot.Instance.HidePops();
    }

    public void DestroyBagPop(string Name)
    {
        BagPopBase bagPop;
        if (m_BagPopDic.TryGetValue(Name, out bagPop))
        {
            Destroy(bagPop.gameObject);
            m_BagPopDic.Remove(Name);
        }
    }
    #endregion

}
