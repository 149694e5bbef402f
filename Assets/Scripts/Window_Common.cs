/// <summary>
/// 关卡内界面: the way to the settings (with the way back to the start), the bought tips, the
/// picture tips and the store.
/// </summary>
public class Window_Common : WindowBase
{
    public void Btn_Setting()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).m_HorizontalGo.SetActive(true);
    }

    public void Btn_AlreadyBuyTip()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Window_AlreadyBuyTip.OpenWindow();
    }

    public void Btn_Tips()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Tips>(WindowName.Window_Tips);
    }

    public void Btn_Store()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Window_Store.OpenWindow();
    }
}
