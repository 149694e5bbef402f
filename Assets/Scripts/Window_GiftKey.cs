/*
 * Redeems a typed gift key: Btn_Redeem shows it, clears the old result and requests the gift-key
 * address with the escaped key as its query; RedeemCallBack then shows text 320 with a gold
 * reward, or text 321.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 兑换码: the typed key is redeemed at the gift-key address; a reply with a gold count grants it.
/// </summary>
public class Window_GiftKey : WindowBase
{
    public Text m_KeyText;
    public Text m_ResultText;

    public static Window_GiftKey OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_GiftKey>(WindowName.Window_GiftKey);
    }

    public void Btn_Redeem(string Key)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        m_KeyText.text = Key;
        m_ResultText.text = string.Empty;
        HttpRequestManager.Instance.Request(AppConst.GiftKeyURL + "?key=" + System.Uri.EscapeDataString(Key), RedeemCallBack, true);
    }

    void RedeemCallBack(string Reply)
    {
        int gold;
        // Only a positive whole number such as "50" grants gold; "0", "abc" or an empty reply show
        // text 321.
        if (int.TryParse(Reply, out gold) && gold > 0)
        {
            m_ResultText.text = LanguageManager.Instance.GetText("320");
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowRewardGold(gold);
        }
        else
        {
            m_ResultText.text = LanguageManager.Instance.GetText("321");
        }
    }
}
