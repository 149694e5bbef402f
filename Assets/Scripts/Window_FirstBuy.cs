/*
 * Shows a one-time purchase pack through one StoreItem. Init hands the item this window's
 * BuyProductCall, which passes every purchase result on to the store window and closes this window
 * only when the purchase succeeded.
 */
using Norvario.SDK;

/// <summary>
/// 首充礼包: the one-time purchase pack. Its StoreItem's result goes to Window_Store.BuyProductCall.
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
        m_StoreItem.OnBuyCallBack = BuyProductCall;
    }

    public override void Open()
    {
        base.Open();
        m_StoreItem.Open();
    }

    void BuyProductCall(bool isSuss, IAPResult iAPResult, StoreItem storeItem)
    {
        Window_Store storeWindow = Window_Store.GetWindow();
        if (storeWindow == null)
        {
            // Without an open store, one is opened and closed at once so there is an instance to
            // take the result.
            storeWindow = Window_Store.OpenWindow();
            WindowManager.Instance.CloseWindow(WindowName.Window_Store);
        }
        storeWindow.BuyProductCall(isSuss, iAPResult, storeItem);
        if (isSuss)
        {
            Close();
        }
    }
}
