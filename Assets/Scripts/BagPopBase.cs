using UnityEngine.UI;

/// <summary>
/// The bag's close-up pop: shows the big picture of the selected item.
/// </summary>
public class BagPopBase : PopBase
{
    public Image m_BigImage;

    public override void Open()
    {
        base.Open();
        Window_Bag window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        ItemInfo info = GameDataManager.GetItemInfo(window_Bag.m_SelectName);
        if (info != null)
        {
            m_BigImage.sprite = info.m_BigSprite;
        }
    }
}
