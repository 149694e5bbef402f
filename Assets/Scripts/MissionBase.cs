using System.Reflection;
using UnityEngine;

/// <summary>
/// 关卡基类. The scene's click zones reach a mission through Btn_Operation, Btn_GetItem and
/// Btn_OpenPop.
/// </summary>
public class MissionBase : MonoBehaviour
{
    public MissionName m_MissionName
    {
        get;
        private set;
    }

    /// <summary>
    /// 关闭时销毁
    /// </summary>
    public bool m_CloseDestroy;

    /// <summary>
    /// The operation zones that need an item selected in the bag.
    /// </summary>
    public OperationItem[] m_OperationItems;

    private PopBase[] m_Pops;

    /// <summary>
    /// Also initialises the pops the mission holds, which restore their state from the saves.
    /// </summary>
    public virtual void Init(MissionName Name)
    {
        m_MissionName = Name;
        m_Pops = GetComponentsInChildren<PopBase>(true);
        for (int i = 0; i < m_Pops.Length; i++)
        {
            m_Pops[i].Init();
        }
    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        MissionManager.Instance.CloseAllPop();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Saves the operation, then runs the mission's handler of that name, after its "Pre" handler
    /// where there is one; an operation with no handler is only saved. A zone that needs an item
    /// acts only while that item is selected, and then uses it up where the zone says so.
    /// </summary>
    public void Btn_Operation(string OperationName)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        OperationItem item = System.Array.Find(m_OperationItems, x => x.m_OperationName == OperationName);
        if (item != null && !bag.IsSelect(item.m_ItemName))
        {
            return;
        }
        RunHandler("Pre" + OperationName);
        GameDataManager.SaveOperationData(OperationName);
        RunHandler(OperationName);
        if (item != null && item.m_UseItem)
        {
            bag.UseItem(true);
        }
    }

    void RunHandler(string HandlerName)
    {
        MethodInfo method = GetType().GetMethod(HandlerName, BindingFlags.Instance | BindingFlags.Public, null, System.Type.EmptyTypes, null);
        if (method != null)
        {
            method.Invoke(this, null);
        }
    }

    /// <summary>
    /// Puts the item in the bag and saves "Get" + its name.
    /// </summary>
    public void Btn_GetItem(string ItemName)
    {
        WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).GetItem(GameDataManager.GetItemInfo(ItemName), true, true);
        GameDataManager.SaveOperationData("Get" + ItemName);
    }

    public void Btn_OpenPop(string PopName)
    {
        for (int i = 0; i < m_Pops.Length; i++)
        {
            if (m_Pops[i].name == PopName)
            {
                m_Pops[i].Btn_Open();
            }
        }
    }
}

/// <summary>
/// 操作区域所需的道具: the item selected for the operation, and whether the zone uses it up.
/// </summary>
[System.Serializable]
public class OperationItem
{
    public string m_OperationName;
    public string m_ItemName;
    public bool m_UseItem;
}
