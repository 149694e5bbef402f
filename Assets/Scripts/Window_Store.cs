/*
 * Store window that lists StoreItems, shows the gold balance and the free-gold and review buttons,
 * and turns purchase results into rewards. Init wires each item's buy callback to BuyProductCall.
 * BuyProductCall also receives results replayed by the start window, which passes a null item.
 * Open shows or hides the gold section by SDK type, then refreshes the labels, the free-gold
 * button and each item.
 */
using Norvario.SDK;
using UnityEngine;
using UnityEngine.UI;

public class Window_Store : WindowBase
{
    public Text m_TitleText;
    public Text m_GoldCount;
    public Text m_BtnAppraiseText;
    public Text m_BtnFreeGoldText;
    public RectTransform m_MaskTrans;
    public GameObject m_ProductRemoveAd;
    public GameObject m_ProductPromotion;
    public GameObject m_FreeGoldBtn;
    public GameObject m_GoldGo;
    private int m_NowLanguage;
    private string[] m_ProductIDs;
    private float m_TimeLeft;
    public StoreItem[] m_StoreItems;
    public Text m_RemovAdText;
    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // The mask is sized to the full screen so it covers everything behind the window.
        m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;

        for (int i = 0; i < m_StoreItems.Length; i++)
        {
            m_StoreItems[i].OnBuyCallBack = BuyProductCall;
        }
    }
    public override void Open()
    {
        base.Open();
        if (NorvarioSDK.SdkType() == IAPTYPE.Free)
        {
            m_GoldGo.SetActive(false);
        }
        else
        {
            m_GoldGo.SetActive(true);
        }
        m_GoldCount.text = GameDataManager.Gold.ToString();
        RefreshLanguage();
        UpdateFreeGoldBtn();
        for (int i = 0; i < m_StoreItems.Length; i++)
        {
            m_StoreItems[i].Open();
        }
    }
    public void UpdateFreeGoldBtn()
    {
        int adNum = 20;
        // Hidden once AdCount exceeds 20, and also whenever Mission2Finish is saved, whatever the
        // count.
        if (GameDataManager.AdCount > adNum)
        {
            m_FreeGoldBtn.SetActive(false);
        }
        else
        {
            m_FreeGoldBtn.SetActive(true);
        }
        if (GameDataManager.GetSetttingData("Mission2Finish", false))
        {
            m_FreeGoldBtn.SetActive(false);
        }
        if(AdUtil.IsBuyAd)
        {
            m_RemovAdText.SetActive(false);
        }
    }
    private void RefreshLanguage()
    {
        // Labels are rewritten only when the language has changed since the last call.
        if (m_NowLanguage == GameDataManager.Language)
        {
            return;
        }
        m_TitleText.SetText(TextID.StoreTitle);
        m_BtnFreeGoldText.SetText(TextID.BtnFreeGold);
        m_NowLanguage = GameDataManager.Language;
    }
    public void BuyProductCall(bool isSuss, IAPResult iAPResult, StoreItem storeItem)
    {
        if (isSuss)
        {
            // Set on any success, before BuyNum is checked.
            AdUtil.IsBuyAd = true;
            m_RemovAdText.SetActive(false);
            int Num = iAPResult.BuyNum;
            // A negative BuyNum is logged and stops without a reward. Zero shows only the
            // remove-ad notice. A positive value is the gold amount shown in the reward window.
            if (Num < 0)
            {
                Debug.LogError("------内购错误-------");
                return;
            }
            else if (Num == 0)
            {
                UIRoot.Instance.ShowFloatingText(TextID.BtnRemoveAd, true);
            }
            else if (Num > 0)
            {
                // IDs 1 and 2 are one-time products: the purchase is recorded in settings, and the
                // row is hidden when the call came from a row.
                if (iAPResult.ID == 2)//Promotion
                {
                    GameDataManager.SaveSetting("BuyPromotion", "1");
                    if (storeItem != null)
                    {
                        storeItem.gameObject.SetActive(false);
                    }
                }
                if (iAPResult.ID == 1)
                {
                    GameDataManager.SaveSetting("BuyGift", "1");
                    if (storeItem != null)
                    {
                        storeItem.gameObject.SetActive(false);
                    }
                }

                int gold = Num;
                Debug.Log("------购买成功-------" + gold);
                // m_GoldCount is not rewritten here; other views learn of the change through the
                // RefreshGlod notification.
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowRewardGold(gold);
                NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshGlod, null);
            }

        }
        else
        {
            Debug.LogError("购买失败!");
        }
    }
    StoreItem GetItemObjByID(int ID)
    {
        // Linear search that returns the first item with the ID, or null when none matches.
        for (int i = 0; i < m_StoreItems.Length; i++)
        {
            if (m_StoreItems[i].m_ID == ID)
            {
                return m_StoreItems[i];
            }
        }
        return null;
    }
    public void Btn_FreeGold()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // The Free SDK type skips the ad limit. Other types allow up to 20 ads, or 10 for AiBei,
        // so AdCount 11 under AiBei already shows the limit message. UpdateFreeGoldBtn uses 20 for
        // every type.
        if (NorvarioSDK.SdkType() != IAPTYPE.Free)
        {
            int adNum = 20;
            if (NorvarioSDK.SdkType() == IAPTYPE.AiBei)
            {
                adNum = 10;
            }
            if (GameDataManager.AdCount > adNum)
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAdEnough();
                return;
            }
        }
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowADConfirm(1);

    }
    public void Btn_Appraise()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraiseConfirm(1);
    }
    public static Window_Store OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }
    public static Window_Store GetWindow()
    {
        // Window_Start null-checks this result to tell whether the store is open.
        return WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
    }
}
