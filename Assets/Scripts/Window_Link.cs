using UnityEngine;

/// <summary>
/// 点赞: its button opens the game's page.
/// </summary>
public class Window_Link : WindowBase
{
    public static Window_Link OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_Link>(WindowName.Window_Link);
    }

    public void Btn_Link()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Application.OpenURL(AppConst.LikeURL);
        Close();
    }
}
