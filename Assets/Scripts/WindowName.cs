/// <summary>
/// Every window, opened by name; each name is also its prefab's name.
/// </summary>
public enum WindowName
{
    Window_Start,
    Window_Bag,
    Window_Common,
    Window_Store,
    Window_Setting,
    Window_CW,
    Window_AlreadyBuyTip,
    Window_Tips,
    Window_Anim,
    Window_Chat,
    Window_Link,
    Window_GiftKey,
    Window_FirstBuy,
}
