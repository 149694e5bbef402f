using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 确认窗口: a message with confirm (and cancel where there is a choice). Gold granted or taken here
/// is shown in the store and the tips window at once.
/// </summary>
public class Window_CW : WindowBase
{
    public Text m_ContentText;
    public GameObject m_CancelBtn;

    private Action m_OnConfirm;

    public static Window_CW OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
    }

    void Show(string Text, Action OnConfirm, bool HasCancel)
    {
        m_ContentText.text = Text;
        m_OnConfirm = OnConfirm;
        m_CancelBtn.SetActive(HasCancel);
    }

    static string GetText(string ID, int Num)
    {
        return LanguageManager.Instance.GetText(ID).Replace("[num]", Num.ToString());
    }

    static void RefreshGold()
    {
        Window_Store store = Window_Store.GetWindow();
        if (store != null)
        {
            store.m_GoldCount.text = GameDataManager.Gold.ToString();
        }
        Window_Tips tips = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
        if (tips != null)
        {
            tips.m_GoldCountText.text = GameDataManager.Gold.ToString();
        }
    }

    public void ShowDeleteSave(Window_Start WindowStart)
    {
        Show(LanguageManager.Instance.GetText("310"), WindowStart.DeleteSave, true);
    }

    public void ShowRewardGold(int Gold)
    {
        GameDataManager.Gold += Gold;
        RefreshGold();
        Show(GetText("311", Gold), null, false);
    }

    public void ShowAdEnough()
    {
        Show(LanguageManager.Instance.GetText("312"), null, false);
    }

    /// <summary>
    /// Confirm plays a reward ad; watched, it gives the gold and counts toward today's ads.
    /// </summary>
    public void ShowADConfirm(int Gold)
    {
        Show(GetText("313", Gold), () =>
        {
            AdManager.Instance.ShowRewardAd((bool isOk) =>
            {
                if (isOk)
                {
                    GameDataManager.AdCount++;
                    GameAnalysis.VideoGetGold();
                    OpenWindow().ShowRewardGold(Gold);
                }
                else
                {
                    GameAnalysis.VideoCancel();
                }
            });
        }, true);
    }

    /// <summary>
    /// Confirm opens the store page; the gold is given on the first appraisal only.
    /// </summary>
    public void ShowAppraiseConfirm(int Gold)
    {
        Show(GetText("316", Gold), () =>
        {
            Application.OpenURL(AppConst.AppraiseURL);
            if (!GameDataManager.IsAppraise)
            {
                GameDataManager.IsAppraise = true;
                GameAnalysis.AppraiseGetGold();
                OpenWindow().ShowRewardGold(Gold);
            }
        }, true);
    }

    public void ShowGoldNotEnough()
    {
        Show(LanguageManager.Instance.GetText("314"), () =>
        {
            Window_Store.OpenWindow();
        }, true);
    }

    /// <summary>
    /// Confirm takes the cost and runs the action, or says the gold is not enough.
    /// </summary>
    public void ShowUseGoldConfirm(int Cost, Action CallBack)
    {
        Show(GetText("315", Cost), () =>
        {
            if (GameDataManager.Gold >= Cost)
            {
                GameDataManager.Gold -= Cost;
                RefreshGold();
                CallBack();
            }
            else
            {
                OpenWindow().ShowGoldNotEnough();
            }
        }, true);
    }

    public void Btn_Confirm()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Action onConfirm = m_OnConfirm;
        m_OnConfirm = null;
        Close();
        if (onConfirm != null)
        {
            onConfirm();
        }
    }
}
