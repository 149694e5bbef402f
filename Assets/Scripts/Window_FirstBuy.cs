using Norvario.SDK;

/// <summary>
/// 首充礼包: the one-time purchase pack. Its StoreItem's result goes to Window_Store.BuyPuoductCall.
/// </summary>
public class Window_FirstBuy : WindowBase
{
    public StoreItem m_StoreItem;

    public static Window_FirstBuy OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_FirstBuy>(WindowName.Window_FirstBuy);
    }

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_StoreItem.OnBuyCallBack = BuyPuoductCall;
    }

    public override void Open()
    {
        base.Open();
        m_StoreItem.Open();
    }

    void BuyPuoductCall(bool isSuss, IAPResult iAPResult, StoreItem storeItem)
    {
        Window_Store storeWindow = Window_Store.GetWindow();
        if (storeWindow == null)
        {
            storeWindow = Window_Store.OpenWindow();
            WindowManager.Instance.CloseWindow(WindowName.Window_Store);
        }
        storeWindow.BuyPuoductCall(isSuss, iAPResult, storeItem);
        if (isSuss)
        {
            Close();
        }
    }
}
