/*
 * Drives one store button. Open finds the child Text fields, fills in the title and price, and
 * wires the click to a purchase, so Open must run before Update or the refresh handlers use those
 * fields. An item with a TimeText child is a timed offer: it counts down four hours from the
 * stored install time and hides itself when time runs out or once a promotion has been bought. A
 * purchase goes through GameAnalysis, and its result is passed to OnBuyCallBack, which the owner
 * must set.
 */
using UnityEngine;
using UnityEngine.UI;
using Norvario.SDK;


public class StoreItem : MonoBehaviour
{
    public int m_ID;
    Text mTitle;
    Text mPrice;
    Text mTimeText;

    float m_TimeLeft;
    float m_OpenTime;

    [HideInInspector]
    public IAPItem iapItem;

    public System.Action<bool, IAPResult, StoreItem> OnBuyCallBack;

    void Start()
    {
        NotificationCenter.Instance.addObserver(RefreshPrice, this, NotificationName.RefreshGlod);
        NotificationCenter.Instance.addObserver(RefreshLanguage, this, NotificationName.RefreshLanguage);
    }
    void OnDestroy()
    {
        NotificationCenter.Instance.RemoveObserver(this);
    }

    public void Open()
    {
        // The title comes from TitleText, or from NumText when the item has no TitleText child.
        if (transform.Find("TitleText") != null)
        {
            mTitle = transform.Find("TitleText").gameObject.GetComponent<Text>();
        }
        else
        {
            mTitle = transform.Find("NumText").gameObject.GetComponent<Text>();
        }

        mPrice = transform.Find("MoneyText").gameObject.GetComponent<Text>();

        Transform trans = transform.Find("TimeText");
        if (trans != null)
        {
            mTimeText = trans.gameObject.GetComponent<Text>();

            // This is the Unix epoch converted to local time. Ticks are 100 ns, so dividing the
            // tick difference by 10,000,000 gives whole seconds since the epoch.
            System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            long time = (System.DateTime.Now.Ticks - startTime.Ticks) / 10000000;

            // The current time is passed as the fallback value, so with no stored install time the
            // elapsed time is zero and the full four hours remain.
            string lastTimeStr = GameDataManager.GetSetttingData("InstallTime", time.ToString());
            long lastTime = long.Parse(lastTimeStr);

            


            //获取还剩余时间
            m_TimeLeft = 4 * 60 * 60 - (time - lastTime);
            // m_TimeLeft is 14400 seconds minus the seconds since install; for example, an install
            // one hour ago leaves 10800. The realtime stamp taken here lets Update subtract the
            // seconds that pass after opening.
            m_OpenTime = Time.realtimeSinceStartup;

            // More than four hours since install makes m_TimeLeft negative, so the item hides at
            // once.
            if (m_TimeLeft < 0)
            {
                gameObject.SetActive(false);
            }

            if (GameDataManager.GetSetttingData("BuyPromotion", false))
            {
                gameObject.SetActive(false);
            }
        }
        // The item with ID 1 is hidden once the BuyGift setting is true.
        if (m_ID == 1)
        {
            if (GameDataManager.GetSetttingData("BuyGift", false))
            {
                gameObject.SetActive(false);
            }
        }

        // Open runs at each opening of the store, so the listener is removed before it is added.
        gameObject.GetComponent<Button>().onClick.RemoveListener(BuyProduct);
        gameObject.GetComponent<Button>().onClick.AddListener(BuyProduct);

        LanguageTitle();
        RefreshPrice(null);

        iapItem = IAPManager.Instance.GetIAPItemByID(m_ID);
    }

    void RefreshLanguage(object obj)
    {
        LanguageTitle();
    }

    void LanguageTitle()
    {
        string str = LanguageManager.Instance.GetText(204.ToString());
        int num = IAPManager.Instance.GetBuyNumByID(m_ID);

        // Every "[num]" in text key 204 is replaced with the buy count that IAPManager reports for
        // this item's ID.
        mTitle.text = str.Replace("[num]", num.ToString());
    }

    public void RefreshPrice(object obj)
    {
       
            // The price from IAPManager is shown with "元" appended.
            mPrice.text = IAPManager.Instance.GetProdectPrice(m_ID)+"元";
       

    }

    void Update()
    {
        if (mTimeText != null && gameObject.activeInHierarchy)
        {
            // Counts down from m_TimeLeft by the seconds since the store item was opened.
            int timeNow = (int)(m_TimeLeft - (Time.realtimeSinceStartup - m_OpenTime));

            if (m_TimeLeft > 0 && timeNow > 0)
            {
                System.TimeSpan span = new System.TimeSpan(0, 0, 0, timeNow);
                // The hh:mm:ss format turns 10800 seconds into "03:00:00". When the count reaches
                // zero, the else branch hides the item.
                mTimeText.text = string.Format("{0:hh\\:mm\\:ss}", span);
            }
            else
            {
                gameObject.SetActive(false);
            }

        }
    }

    void BuyProduct()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        GameAnalysis.IAPBuyProduct_Analysis(m_ID, (bool isSuss, IAPResult iapResult) => BuyResult(m_ID, isSuss, iapResult));
    }


    void BuyResult(int ID, bool isSuss, IAPResult iapResult)
    {
        if (OnBuyCallBack != null)
        {
            // The ID parameter is not forwarded; the callback identifies the item through the
            // StoreItem passed as the third argument.
            OnBuyCallBack(isSuss, iapResult, this);
        }
        else {
            Debug.LogError("-----------请设置 OnBuyCallBack 回调!---------------");
        }
    }
}
