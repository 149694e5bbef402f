/*
 * Sets up one tip entry from a sprite and a text ID, which RefreshName looks up again on each
 * call. The plain InitTip leaves the entry unlocked; the cost overload adds the price and shows
 * the lock.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Window_Tips' item: the tip's cover and name, locked with its cost until bought.
/// </summary>
public class TipItem : MonoBehaviour
{
    public Button m_Button;
    public Image m_CoverImage;
    public Text m_NameText;
    public Text m_CostText;
    public GameObject m_LockGo;

    private string m_NameID;

    public void InitTip(Sprite Sprite, string NameID)
    {
        gameObject.SetActive(true);
        m_CoverImage.sprite = Sprite;
        m_NameID = NameID;
        RefreshName();
        UnLockTip();
    }

    public void InitTip(Sprite Sprite, string NameID, int Cost)
    {
        // Must run first because it unlocks the entry; the lock is shown only afterwards.
        InitTip(Sprite, NameID);
        m_CostText.text = Cost.ToString();
        m_LockGo.SetActive(true);
    }

    public void RefreshName()
    {
        m_NameText.text = LanguageManager.Instance.GetText(m_NameID);
    }

    public void UnLockTip()
    {
        m_LockGo.SetActive(false);
    }
}
