using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置: sound on/off, the language, and in a mission (m_HorizontalGo) the way back to the start.
/// </summary>
public class Window_Setting : WindowBase
{
    public GameObject m_HorizontalGo;
    public Text m_SoundText;

    public override void Open()
    {
        base.Open();
        RefreshSound();
    }

    void RefreshSound()
    {
        m_SoundText.text = LanguageManager.Instance.GetText(GameDataManager.IsOpenSound ? "300" : "301");
    }

    public void Btn_Sound()
    {
        GameDataManager.IsOpenSound = !GameDataManager.IsOpenSound;
        if (GameDataManager.IsOpenSound)
        {
            SoundManager.Instance.PlayBGM();
        }
        else
        {
            SoundManager.Instance.PauseBGM();
        }
        SoundManager.Instance.PlayEffect(SoundName.button);
        RefreshSound();
    }

    /// <summary>
    /// Language is the text tables' column, 1 to 7.
    /// </summary>
    public void Btn_Language(int Language)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        GameDataManager.Language = Language;
        LanguageManager.Instance.GetLanguageInfo();
        NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshLanguage, null);
        RefreshSound();
    }

    public void Btn_BackToStart()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Close();
        GameManager.Instance.BackToStart();
    }
}
