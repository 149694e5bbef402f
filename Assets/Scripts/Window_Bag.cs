using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 背包. Each item is an object named after it; a click selects it, a click on the selected item
/// opens its close-up when it has one.
/// </summary>
public class Window_Bag : WindowBase
{
    public RectTransform m_ItemContent;
    /// <summary>
    /// 道具模板(Image, Button, 子物体Select)
    /// </summary>
    public GameObject m_ItemPrefab;
    /// <summary>
    /// 获得道具时的展示
    /// </summary>
    public Image m_GetItemImage;

    private Dictionary<string, GameObject> m_ItemObjs = new Dictionary<string, GameObject>();

    public string m_SelectName
    {
        get;
        private set;
    }

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        ResetBagInfo();
    }

    /// <summary>
    /// Shows every item of the current mission's bag save.
    /// </summary>
    public void ResetBagInfo()
    {
        for (int i = 0; i < GameDataManager.m_BagData.Count; i++)
        {
            AddItem(GameDataManager.GetItemInfo(GameDataManager.m_BagData[i]));
        }
    }

    public void Clear()
    {
        foreach (var item in m_ItemObjs)
        {
            Destroy(item.Value);
        }
        m_ItemObjs.Clear();
        m_SelectName = null;
    }

    /// <summary>
    /// Show: the item is presented as got. Save: it is written to the bag save.
    /// </summary>
    public void GetItem(ItemInfo Info, bool Show, bool Save)
    {
        if (Info == null)
        {
            return;
        }
        AddItem(Info);
        if (Save)
        {
            GameDataManager.SaveGetBagData(Info.m_Name);
        }
        if (Show)
        {
            m_GetItemImage.sprite = Info.m_Sprite;
            m_GetItemImage.Show(false);
            CoroutineManager.Instance.DelayStart(1f, () => m_GetItemImage.Hide());
        }
    }

    void AddItem(ItemInfo Info)
    {
        if (Info == null || m_ItemObjs.ContainsKey(Info.m_Name))
        {
            return;
        }
        GameObject go = Instantiate(m_ItemPrefab);
        go.name = Info.m_Name;
        go.transform.SetParent(m_ItemContent, false);
        go.SetActive(true);
        go.GetComponent<Image>().sprite = Info.m_Sprite;
        go.GetComponent<Button>().onClick.AddListener(() => Btn_Item(Info));
        m_ItemObjs.Add(Info.m_Name, go);
    }

    void Btn_Item(ItemInfo Info)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        if (m_SelectName == Info.m_Name)
        {
            if (Info.m_Type != ItemType.Normal)
            {
                MissionManager.Instance.OpenBagPop(Info.m_Type.ToString());
            }
            return;
        }
        Select(Info.m_Name);
    }

    void Select(string Name)
    {
        m_SelectName = Name;
        foreach (var item in m_ItemObjs)
        {
            item.Value.transform.Find("Select").gameObject.SetActive(item.Key == Name);
        }
    }

    public bool IsSelect(string Name)
    {
        return m_SelectName == Name;
    }

    /// <summary>
    /// Uses the selected item; Delete also takes it out of the bag.
    /// </summary>
    public void UseItem(bool Delete)
    {
        string name = m_SelectName;
        Select(null);
        if (Delete && name != null)
        {
            DeleteItem(name);
        }
    }

    public void DeleteItem(string Name)
    {
        GameObject go;
        if (m_ItemObjs.TryGetValue(Name, out go))
        {
            Destroy(go);
            m_ItemObjs.Remove(Name);
        }
        if (m_SelectName == Name)
        {
            m_SelectName = null;
        }
        GameDataManager.SaveUseBagData(Name);
    }
}
