/*
 * Shows the tips for the current mission and sells them for gold. Open works out the mission
 * number, sorts the saved tips and calls ShowType. ShowType opens the browsing panel if any tip of
 * this mission is owned, or else the first-buy panel, priced by the first buyable tip. In the
 * browsing panel, nowIndex walks nowMisAreadyBuyTipIDs with the previous and next buttons.
 * Pressing next past the last owned tip buys the tip CheckBuy offers: it deducts gold, saves the
 * ID through TipManager and appends it to the list. Close resets the index, count and list so the
 * next Open rebuilds them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Window_AlreadyBuyTip : WindowBase
{
    List<string> nowMisAreadyBuyTipIDs = new List<string>();

    public Image m_TipImage;
    public RectTransform m_TipImageConent;

    public Image m_BtnPreImage;
    public Image m_BtnNextImage;

    public Text m_PicName;
    public Text m_TitleText;

    public Image m_MaskImage;
    public GameObject m_NextBuyImage;
    public Text m_NextTipGold;
    public Text m_TotalGoldText;

    GameObject tipPanel;
    GameObject firstBuyPanel;
    public Text firstCcontentText;
    public Text m_firstBuyBtnText;

    public Text m_TipText;
    AspectRatioFitter m_AspectRatioFitter;


    int nowIndex;
    int infoCount;
    Vector2 initPos;

    int m_MissionId = 0;

    /// <summary>
    /// Both panels start hidden until ShowType picks one. The AspectRatioFitter is cached here for
    /// ShowImage.
    /// </summary>
    void Awake()
    {
        RectTransform rect = (RectTransform)transform;
        initPos = rect.anchoredPosition;
        initPos.y += 50;

        tipPanel = base.transform.Find("TipsPanel").gameObject;
        firstBuyPanel = base.transform.Find("FirstBuyPanel").gameObject;

        tipPanel.SetActive(false);
        firstBuyPanel.SetActive(false);
        m_AspectRatioFitter = m_TipImage.gameObject.GetComponent<AspectRatioFitter>();
    }

    public override void Init(WindowName Name)
    {
        base.Init(Name);
    }

    public override void Close()
    {
        base.Close();
        nowIndex = 0;
        infoCount = 0;
        nowMisAreadyBuyTipIDs.Clear();
    }
    /// <summary>
    /// 当前关卡是否买过提示
    /// </summary>
    bool IsNowMissionAreadyBuyTip()
    {
        List<string> alreadyBuyTipIds = TipManager.Instance.GetMissionAreadyBuyTips(m_MissionId);
        return alreadyBuyTipIds.Count > 0;
    }

    /// <summary>
    /// 选择显示提示还是购买提示
    /// </summary>
    void ShowType()
    {
        if (IsNowMissionAreadyBuyTip())
        {
            tipPanel.SetActive(true);
            firstBuyPanel.SetActive(false);
            EnterTip();
        }
        else
        {
            // With no tip owned and none buyable, both panels stay hidden.
            TipsInfo info = EnterFirstTip();
            if (info == null)
            {
                tipPanel.SetActive(false);
                firstBuyPanel.SetActive(false);
                return;
            }
            else
            {
                tipPanel.SetActive(false);
                firstBuyPanel.SetActive(true);

                // Text key 105 has "[consume]" replaced by the price. For example, a price of 20
                // puts "20" into the text and on the buy button.
                string c = LanguageManager.Instance.GetText("105");
                c = c.Replace("[consume]",info.Gold.ToString());
                firstCcontentText.text = c;
                m_firstBuyBtnText.text = info.Gold.ToString();
            }
        }
    }
    /// <summary>
    /// 提示界面进入 显示图片
    /// </summary>
    void EnterTip()
    {
        m_NextBuyImage.SetActive(false);
        infoCount = 0;
        nowMisAreadyBuyTipIDs.Clear();
        // Replaces the list with the one TipManager returns, in saved order, which Open has just
        // sorted.
        nowMisAreadyBuyTipIDs = TipManager.Instance.GetMissionAreadyBuyTips(m_MissionId);

        if (nowMisAreadyBuyTipIDs.Count > 0)
        {
            // With exactly one owned tip, that image is shown, and the next-buy offer appears if
            // CheckBuy finds another tip.
            if (nowMisAreadyBuyTipIDs.Count == 1)
            {
                m_BtnPreImage.gameObject.SetActive(false);
                m_BtnNextImage.gameObject.SetActive(true);
                ShowLastImage();

                // IsCheckOk is true when all of the tip's conditions are set. If nothing is left
                // to buy as well, next is hidden and previous is shown.
                if (IsCheckOk(nowMisAreadyBuyTipIDs[0]))
                {
                    TipsInfo checkNextBuy = CheckBuy();
                    if (checkNextBuy != null)
                    {
                        m_NextBuyImage.SetActive(true);
                        m_NextTipGold.text = checkNextBuy.Gold.ToString();
                    }
                    else {
                        m_BtnPreImage.gameObject.SetActive(true);
                        m_BtnNextImage.gameObject.SetActive(false);
                        firstBuyPanel.SetActive(false);
                    }
                }
                else
                {
                    TipsInfo checkNextBuy = CheckBuy();
                    if (checkNextBuy != null)
                    {
                        m_NextBuyImage.SetActive(true);
                        m_NextTipGold.text = checkNextBuy.Gold.ToString();
                    }
                }
            }
            else
            {

                // With several owned tips, the first one whose conditions are not all met is
                // shown. hasIDs keeps its index, or stays -1 when every tip's conditions are met.
                m_BtnPreImage.gameObject.SetActive(false);
                int hasIDs = -1;

                for (int i = 0; i < nowMisAreadyBuyTipIDs.Count; i++)
                {
                    string id = nowMisAreadyBuyTipIDs[i];
                    if (!IsCheckOk(id))
                    {
                        ShowImageById(id);
                        hasIDs = i;
                        break;
                    }
                }

                if (hasIDs > -1)
                {
                    // If that tip is the last owned one, the next purchase is offered and the last
                    // image is shown. The previous button is shown only when there is more than
                    // one tip.
                    if ((hasIDs + 1) == nowMisAreadyBuyTipIDs.Count)
                    {
                        m_NextBuyImage.SetActive(false);
                        TipsInfo checkNextBuy = CheckBuy();
                        if (checkNextBuy != null)
                        {
                            m_NextBuyImage.SetActive(true);
                            m_NextTipGold.text = checkNextBuy.Gold.ToString();
                            m_BtnNextImage.gameObject.SetActive(true);
                        }


                        if (nowMisAreadyBuyTipIDs.Count == 1)
                        {
                            m_BtnPreImage.gameObject.SetActive(false);
                        }
                        else
                        {
                            m_BtnPreImage.gameObject.SetActive(true);
                        }
                        ShowLastImage();
                    }
                    else
                    {
                        // If that tip is earlier in the list, previous is hidden at index 0 and
                        // shown otherwise. Next is always shown so the player can move forward.
                        if (hasIDs == 0)
                        {
                            m_BtnPreImage.gameObject.SetActive(false);
                            if ((hasIDs + 1) == nowMisAreadyBuyTipIDs.Count)
                            {
                                TipsInfo checkNextBuy = CheckBuy();
                                if (checkNextBuy != null)
                                {
                                    m_NextBuyImage.SetActive(true);
                                    m_NextTipGold.text = checkNextBuy.Gold.ToString();

                                    m_BtnNextImage.gameObject.SetActive(true);
                                }
                                else
                                {
                                    m_BtnNextImage.gameObject.SetActive(false);
                                    firstBuyPanel.SetActive(false);
                                }
                            }
                        }
                        else
                        {
                            m_BtnPreImage.gameObject.SetActive(true);
                        }
                        m_BtnNextImage.gameObject.SetActive(true);
                    }

                }
                else
                {
                    // If every owned tip has its conditions met, the last one is shown and the
                    // next purchase is offered. Next is hidden when nothing is left to buy.
                    ShowLastImage();
                    m_BtnPreImage.gameObject.SetActive(true);
                    TipsInfo checkNextBuy = CheckBuy();
                    m_BtnNextImage.gameObject.SetActive(true);
                    if (checkNextBuy != null)
                    {
                        m_NextBuyImage.SetActive(true);
                        m_NextTipGold.text = checkNextBuy.Gold.ToString();
                        m_BtnNextImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_BtnNextImage.gameObject.SetActive(false);
                        firstBuyPanel.SetActive(false);
                    }
                }
            }

            // The gold label is refreshed in every case where tips are owned; an empty list closes
            // the window instead.
            RefreshTotalGold();
        }
        else
        {
            Close();
        }

    }

    bool isShowLast(int index)
    {
        // True only for the last position; with 3 owned tips, only index 2 returns true.
        if ((index + 1) == nowMisAreadyBuyTipIDs.Count)
        {
            return true;
        }
        return false;
    }

    public override void Open()
    {
        base.Open();
        // The mission number is the current mission enum value plus one. For example, value 2
        // gives 3, which matches tip IDs starting with "3_".
        int id = (int)(MissionManager.Instance.m_MissionNow.m_MissionName + 1);
        m_MissionId = id;

        // Sorting before ShowType keeps the order seen by the browser the same as saved order.
        TipManager.Instance.SortGameTips();
        ShowType();
        m_TitleText.text = LanguageManager.Instance.GetText("126");

        UpdateTotalGold();
    }

    void UpdateTotalGold()
    {
        m_TotalGoldText.text = GameDataManager.Gold.ToString();
    }


    /// <summary>
    /// 显示最后一张图片
    /// </summary>
    public void ShowLastImage()
    {
        nowIndex = nowMisAreadyBuyTipIDs.Count - 1;
        ShowImage(nowIndex);
        var c = m_MaskImage.color;
        // Sets the mask alpha to 100/255, about 0.39.
        c.a = 100f / 255f;
        m_MaskImage.color = c;


    }

    public void NowUnlockImage(string ID)
    {
        // This runs after OnBtnNextTouch has moved nowIndex one past the end, so the Insert
        // appends. With two owned tips, nowIndex is 2 and the new ID lands at index 2, which is
        // then shown.
        nowMisAreadyBuyTipIDs.Insert(nowIndex, ID);

        ShowImage(nowIndex);
        if (nowMisAreadyBuyTipIDs.Count > 0)
        {
            m_BtnPreImage.gameObject.SetActive(true);
        }
    }

    void ShowImage(int index)
    {
        // An index outside the list does nothing, so the current image stays.
        if (nowMisAreadyBuyTipIDs.Count > 0 && index > -1 && index < nowMisAreadyBuyTipIDs.Count)
        {
            string id = nowMisAreadyBuyTipIDs[index];
            TipsInfo info = TipManager.Instance.GetTipInfoByID(id);
            Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, info.PicName);
            m_TipImage.sprite = sprite;
            // The ratio comes from the sprite rect; an 800x600 sprite gives about 1.33. The
            // content position is then reset so each image starts unscrolled.
            m_AspectRatioFitter.aspectRatio = sprite.textureRect.width / sprite.textureRect.height;
            m_TipImageConent.anchoredPosition = Vector2.zero;
            m_PicName.text = info.ID;


            m_TipText.text = TipManager.Instance.GetTipWord(info.ID);
            
        }

    }

    void ShowImageById(string id)
    {
        for (int i = 0; i < nowMisAreadyBuyTipIDs.Count; i++)
        {
            if (nowMisAreadyBuyTipIDs[i].Equals(id))
            {
                ShowImage(i);
                nowIndex = i;
                break;
            }
        }
    }

    public void OnBtnPreTouch()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // The previous button is hidden at index 0, so this steps back only within the list. The
        // next-buy badge is hidden because the view is no longer at the end.
        nowIndex--;
        if (nowIndex >= 0)
        {
            m_BtnNextImage.gameObject.SetActive(true);

            ShowImage(nowIndex);
            if (nowIndex == 0)
            {
                m_BtnPreImage.gameObject.SetActive(false);
            }

            m_NextBuyImage.SetActive(false);
        }
    }

    public void OnBtnNextTouch()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Moving past the last owned tip leaves hasBuy false, which turns this press into a
        // purchase attempt below.
        nowIndex++;
        if (nowMisAreadyBuyTipIDs.Count > 1)
        {
            m_BtnPreImage.gameObject.SetActive(true);
        }

        bool hasBuy = false;
        if (nowIndex < nowMisAreadyBuyTipIDs.Count)
        {
            ShowImage(nowIndex);
            hasBuy = true;
        }

        if (hasBuy)
        {
            // At the last owned tip, next is shown only when CheckBuy has another tip to offer,
            // and its price is shown beside it.
            if ((nowIndex + 1) >= nowMisAreadyBuyTipIDs.Count)
            {

                TipsInfo nextBuy = CheckBuy();
                if (nextBuy != null)
                {

                    m_NextBuyImage.SetActive(true);
                    m_NextTipGold.text = nextBuy.Gold.ToString();
                    m_BtnNextImage.gameObject.SetActive(true);
                }
                else
                {
                    m_NextBuyImage.SetActive(false);
                    m_BtnNextImage.gameObject.SetActive(false);
                }

            }
            else {
                Debug.Log("===========OnBtnNextTouch===========1");
            }


        }
        else
        {
            TipsInfo nextBuy = CheckBuy();
            if (nextBuy != null)
            {
                // Not enough gold opens the gold-shortage view of Window_CW and closes this
                // window.
                if (GameDataManager.Gold < nextBuy.Gold)
                {
                    Window_CW.OpenWindow().ShowGoldNotEnough();
                    Close();
                }
                else
                {
                    // Gold is deducted before saving so the new total is shown by RefreshTotalGold.
                    int price = nextBuy.Gold;
                    GameDataManager.Gold -= price;

                    OnTipBuyAnalysis(nextBuy.ID, price);
                    SaveTipData(nextBuy.ID);
                    // Appends the new ID and shows it, because nowIndex already points one past
                    // the old end.
                    NowUnlockImage(nextBuy.ID);

                    RefreshTotalGold();
                    // CheckBuy runs again because the tip just bought is now unlocked and is
                    // skipped.
                    nextBuy = CheckBuy();
                    if (nextBuy != null)
                    {
                        m_NextBuyImage.SetActive(true);
                        m_NextTipGold.text = nextBuy.Gold.ToString();
                        m_BtnNextImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_NextBuyImage.SetActive(false);
                        m_NextTipGold.text = string.Empty;
                    }
                }
            }
            else {
                // With nothing left to buy, nowIndex steps back to the last owned tip, which stays
                // on screen.
                nowIndex--;

                m_BtnNextImage.gameObject.SetActive(false);
                firstBuyPanel.SetActive(false);
                m_BtnPreImage.gameObject.SetActive(true);
            }

        }
    }
    /// <summary>
    /// 获取下一个提示购买
    /// </summary>
    /// <returns>返回无则是所有提示都购买了 </returns>
    TipsInfo CheckBuy()
    {
        TipsInfo nextBuy = null;
        List<TipsInfo> missionTips = TipManager.Instance.GetNowMissionAllTipsInfo(m_MissionId);
        if (missionTips != null)
        {
            for (int i = 0; i < missionTips.Count; i++)
            {
                // Returns the first tip of the mission, in config order, that IsCanBuy accepts and
                // the player does not own yet.
                if (IsCanBuy(missionTips[i].ID) && !TipManager.Instance.IsUnLock(missionTips[i].ID))
                {
                    nextBuy = missionTips[i];
                    break;
                }
            }
        }

        return nextBuy;
    }



    /// <summary>
    /// True only when each comma-separated entry of Condition is set in the operation data. For
    /// "a,b" with a set and b unset, the result is false.
    /// </summary>
    bool IsCheckOk(string id)
    {

        TipsInfo info = TipManager.Instance.GetTipInfoByID(id);
        string conditions = info.Condition;
        string[] conditionArray = conditions.Split(',');

        bool res = true;
        for (int i = 0; i < conditionArray.Length; i++)
        {
            if (!GameDataManager.GetOpreationData(conditionArray[i]))
            {
                res = false;
            }
        }

        return res;
    }

    /// <summary>
    /// Returns true as soon as one entry is empty or not set, and false only when every entry is
    /// non-empty and set. For "a,b" with a set and b unset, the result is true; an empty Condition
    /// splits to one empty entry and also gives true.
    /// </summary>
    bool IsCanBuy(string ID)
    {
        bool res = true;
        TipsInfo info = TipManager.Instance.GetTipInfoByID(ID);
        string conditions = info.Condition;
        string[] conditionArray = conditions.Split(',');

        bool hasConditioin = false;
        for (int i = 0; i < conditionArray.Length; i++)
        {
            if (string.IsNullOrEmpty(conditionArray[i]) || !GameDataManager.GetOpreationData(conditionArray[i]))
            {
                hasConditioin = true;
                break;
            }
        }

        if (!hasConditioin)
        {
            res = false;
        }

        return res;
    }

    void SaveTipData(string ID)
    {
        TipManager.AddUnLockTip(ID);

    }
    void RefreshTotalGold()
    {
        UpdateTotalGold();
    }

    public void Btn_GoStore()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        Close();
    }

    /// <summary>
    /// 首次购买界面
    /// </summary>
    public void Btn_FirstPanelClose()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Close();
    }

    public void Btn_FirstPanelBuyTip()
    {
        // Checks only for at least 1 gold here; OnBtnBuyPuzzles compares against the actual price.
        if (GameDataManager.Gold<1)
        {
            Window_CW.OpenWindow().ShowGoldNotEnough();
            Close();
        }
        else {
            OnBtnBuyPuzzles();            
        }
    }

    #region  首次购提示
    /// <summary>
    /// 首次购买获得弹出的提示图
    /// </summary>
    TipsInfo EnterFirstTip()
    {
        TipsInfo nextBuy = null;
        List<TipsInfo> missionTips = TipManager.Instance.GetNowMissionAllTipsInfo(m_MissionId);
        if (missionTips != null)
        {
            for (int i = 0; i < missionTips.Count; i++)
            {
                // Unlike CheckBuy, this ignores ownership; it is used when no tip of the mission
                // is owned yet.
                if (IsCanBuy(missionTips[i].ID))
                {
                    nextBuy = missionTips[i];
                    break;
                }
            }
        }

       

        return nextBuy;
    }

    /// <summary>
    /// 提示购买统计
    /// </summary>
    private void OnTipBuyAnalysis(string tipsID, int priceInVirtualCurrency)
    {
        string task = "购买提示:" + tipsID;
        // Reports a purchase named "购买提示:" plus the tip ID, with quantity 1 and the gold price.
        GameAnalysis.OnPurchase(task, 1, priceInVirtualCurrency);
    }
    /// <summary>
    /// 购买提示拼图
    /// </summary>
    public void OnBtnBuyPuzzles()
    {
        TipsInfo nextBuy = EnterFirstTip();
        if (nextBuy != null)
        {
            int price = nextBuy.Gold;
            if (GameDataManager.Gold >= price)
            {
                GameDataManager.Gold -= price;

                SaveTipData(nextBuy.ID);

                OnTipBuyAnalysis(nextBuy.ID, price);

                // Re-runs ShowType so the newly bought tip switches the window to the browser.
                ShowType();
                RefreshTotalGold();
            }
            else
            {
                Window_CW window = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
                window.ShowGoldNotEnough();
                Close();
            }
        }

    }

    #endregion

    public static Window_AlreadyBuyTip OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
    }

    public static Window_AlreadyBuyTip GetWindow()
    {
        return WindowManager.Instance.GetWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
    }
}
