using Norvario.SDK;
using UnityEngine;
using UnityEngine.UI;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Whichever AdManager ran Awake last is the one Instance points to.
    /// </summary>
    public static AdManager Instance { get; set; }

    public Image selfClueObj;
    public Image selfClueAd_Image;
    public Image selfBannerAd_Image;

    public Sprite[] m_BottmBannerSprite;
    public Sprite[] m_CenterBannerSprite;

    public GameObject NoNetWorkTipObj;
    public RectTransform NoNetWorkTipTran;
    public Text m_Title;
    public Text m_Content;
    public Text m_BtnText;

    public RectTransform m_NetWorkTipBgRran;


    /// <summary>
    /// Index of the sprite currently shown in each self-ad slot, reported to analytics when that
    /// slot is clicked.
    /// </summary>
    private int BottmbannerIndex = 0;
    private int CenterbannerIndex = 0;

    /// <summary>
    /// Counts fallback banner shows; the bottom sprite index is derived from it rather than stepped
    /// directly.
    /// </summary>
    private int bottmBannerShowCount;

    public bool m_IsRewardRing = false;
    public bool m_IsInterstitial = false;

    /// <summary>
    /// True while the self bottom banner is standing in for an SDK banner that was not ready;
    /// FunUpdate reads it to swap in the real banner.
    /// </summary>
    private bool isShowSelfBanner = false;
    private bool isShowSelfClueAd = false;

    /// <summary>
    /// Set by ShowBannerAd and cleared by HideBannerAd, so the swap in FunUpdate happens only while
    /// a banner is meant to be on screen.
    /// </summary>
    private bool isBannerShow;


    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        AdUtil.Instance.Init();

        // Each image needs a Button component; otherwise GetComponent returns null and the
        // listener registration throws.
        selfClueAd_Image.gameObject.GetComponent<Button>().onClick.AddListener(Btn_SelfCenterBanner);
        selfBannerAd_Image.gameObject.GetComponent<Button>().onClick.AddListener(Btn_SelfBottmBanner);
        selfClueObj.gameObject.GetComponent<Button>().onClick.AddListener(Btn_BgTouch);
    }

    /// <summary>
    /// Zero means run now; the first frame therefore calls FunUpdate immediately.
    /// </summary>
    private float nextUpdateTime = 0;

    void Update()
    {
        // Once the scheduled time has passed it is reset to zero, so FunUpdate runs and the next
        // run is set 3 s ahead, e.g. Time.time 10.2 gives the next run at 13.2.
        if (nextUpdateTime - Time.time < 0)
        {
            nextUpdateTime = 0;
        }

        if (nextUpdateTime == 0)
        {
            FunUpdate();
            nextUpdateTime = Time.time + 3;
        }
    }

    private void FunUpdate()
    {
        CheckNetWork();

        if (isBannerShow)
        {
            if (isShowSelfBanner)
            {
                if (AdUtil.Instance.IsBannerAdReady())
                {
                    selfBannerAd_Image.SetActive(false);
                    ShowBannerAd(false);
                }
            }
        }
    }

    private void CheckNetWork()
    {
        // The whole check is off unless the SDK's StartNetWorkCheck flag is set.
        if (!NorvarioSDK.Instance.StartNetWorkCheck)
        {
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string title = "Network error";
            string content = "Please enable network and try again, indie game development is not easy, please understand and support us!";
            string btnName = "Exit";

            // Code 1 picks Chinese text and 6 picks Japanese; every other language keeps the
            // English strings above.
            int languge = GetNowLanguage();
            if (languge == 1)
            {
                title = "网络错误";
                content = "请打开网络后重启游戏，独立游戏不易，广告是我们唯一的收入来源，还请支持与理解，谢谢！";
                btnName = "退出游戏";
            }
            else if (languge == 6)
            {
                title = "ネットワークエラー";
                content = "ネットを開けってゲームを再開してください、ゲームの開発をサポートしてありがとうございます。";
                btnName = "クローズ";
            }

            // Texts and scale are set only when the panel first appears, so the three-second ticks
            // do not redo them while it stays up.
            if (!NoNetWorkTipObj.activeInHierarchy)
            {
                // The centre ad is hidden before the no-network panel is shown.
                Instance.HideClueAd();

                NoNetWorkTipObj.SetActive(true);

                m_Title.text = title;
                m_Content.text = content;
                m_BtnText.text = btnName;

                //  适配
                RectTransform tran = (RectTransform)transform;
                // Scales the panel by the short side of this object's RectTransform against 640;
                // e.g. 720×1280 gives 720/640 = 1.125. The cast throws if this object has no
                // RectTransform.
                var shortSide = System.Math.Min(tran.sizeDelta.x, tran.sizeDelta.y);
                float scale = shortSide / 640f;
                if (scale > 0)
                {
                    NoNetWorkTipTran.localScale = new Vector3(scale, scale, 1);
                }
            }
        }
        else
        {
            // While reachable, the panel is set inactive on every tick, whether or not it was
            // showing.
            NoNetWorkTipObj.SetActive(false);
        }
    }

    public void Btn_BtnExit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Maps the system language to 1 for any Chinese variant, 6 for Japanese and 2 for everything
    /// else, English included.
    /// </summary>
    public int GetNowLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                return 1;
            case SystemLanguage.English:
                return 2;
            case SystemLanguage.Japanese:
                return 6;
            default:
                return 2;
        }
    }

    

    /// <summary>
    /// /显示原生横广告
    /// </summary>
    public void ShowBannerAd(bool isDisplayForced = false)
    {
        if (NorvarioSDK.SdkType() == IAPTYPE.Local)
        {
            return;
        }

        Debug.Log("-------------------------显示 底部横条广告-------------");

        // isDisplayForced bypasses the purchase flag.
        if (!AdUtil.IsBuyAd || isDisplayForced)
        {
            if (AdUtil.Instance.IsBannerAdReady())
            {
                isShowSelfBanner = false;
                AdUtil.Instance.ShowBannerAd();
            }
            else
            {
                isShowSelfBanner = true;
                ShowSelfBottmBanner();
            }

            // The flag is set even when the fallback showed nothing because no sprites are
            // assigned.
            isBannerShow = true;
        }
    }

    public void HideBannerAd()
    {
        if (NorvarioSDK.SdkType() == IAPTYPE.Local)
        {
            return;
        }

        Debug.Log("-------------------------隐藏 底部横条广告-------------");
        selfBannerAd_Image.SetActive(false);

        isShowSelfBanner = false;
        AdUtil.Instance.HiddenBottomBanner();
        isBannerShow = false;
    }

    public void ShowClueAd(bool isDisplayForced = false)
    {
        if (NorvarioSDK.SdkType() == IAPTYPE.Local)
        {
            return;
        }

        Debug.Log("-------------------------显示 中间方形广告-------------");
        if (!AdUtil.IsBuyAd || isDisplayForced)
        {
            // The backdrop is shown first in both branches; tapping it calls Btn_BgTouch, which
            // hides the whole centre ad.
            selfClueObj.SetActive(true);
            if (AdUtil.Instance.IsCubeAdReady())
            {
                AdUtil.Instance.ShowCubeAd();
            }
            else
            {
                isShowSelfClueAd = true;
                ShowSelfCenterBanner();
            }
        }
    }

    public void HideClueAd()
    {
        if (NorvarioSDK.SdkType() == IAPTYPE.Local)
        {
            return;
        }

        Debug.Log("-------------------------隐藏 中间方形广告-------------");
        selfClueObj.SetActive(false);
        selfClueAd_Image.gameObject.SetActive(false);
        isShowSelfClueAd = false;
        AdUtil.Instance.HiddenCenterBanner();
    }

    /// <summary>
    /// //原生插屏
    /// </summary>
	public void ShowInterstitialAd_WaitTime(bool isDisplayForced = false)
    {
        if (NorvarioSDK.SdkType() == IAPTYPE.Local)
        {
            return;
        }

        if (!AdUtil.IsBuyAd || isDisplayForced)
        {
            AdUtil.Instance.ShowInterstitialAd_WaitTime();
        }
    }

    public void ShowInterstitialAd(bool isDisplayForced = false)
    {
        if (NorvarioSDK.SdkType() == IAPTYPE.Local)
        {
            return;
        }

        if (!AdUtil.IsBuyAd || isDisplayForced)
        {
            AdUtil.Instance.ShowInterstitialAd();
        }
    }

    public void ShowRewardAd(System.Action<bool> action, bool isDisplayForced = false)//原生奖励
    {
        // The Local type grants the reward immediately; reward calls ignore isDisplayForced and do
        // not check IsBuyAd.
        if (NorvarioSDK.SdkType() == IAPTYPE.Local)
        {
            if (action != null)
            {
                action(true);
            }

            return;
        }

        AdUtil.Instance.ShowRewardAd(action);
    }

    public bool IsRewardAdOk()
    {
        // Under the Local type a reward ad always reports ready, matching the instant grant in
        // ShowRewardAd.
        if (NorvarioSDK.SdkType() == IAPTYPE.Local)
        {
            return true;
        }

        return AdUtil.Instance.IsRewardAdOk();
    }

    public void ShowRewardAd2(bool isDisplayForced = false)//原生奖励2
    {
        if (NorvarioSDK.SdkType() == IAPTYPE.Local)
        {
            return;
        }

        AdUtil.Instance.ShowRewardAd2();
    }



    //没有横广告 显示自己的横广告
    private void ShowSelfBottmBanner()
    {
        if (m_BottmBannerSprite.Length == 0)
        {
            return;
        }
        // Each show takes the next sprite, wrapping round.
        bottmBannerShowCount++;
        // With 3 sprites the first show uses index 1, then 2, 0, 1.
        BottmbannerIndex = bottmBannerShowCount % m_BottmBannerSprite.Length;
        selfBannerAd_Image.sprite = m_BottmBannerSprite[BottmbannerIndex];
        selfBannerAd_Image.SetActive(true);
    }

    //没有方形广告 显示自己的方形
    private void ShowSelfCenterBanner()
    {
        if (m_CenterBannerSprite.Length == 0)
        {
            return;
        }
        // The index is stepped before use, so with 3 sprites the first show uses index 1, then 2,
        // 0.
        CenterbannerIndex = (CenterbannerIndex + 1) % m_CenterBannerSprite.Length;
        selfClueAd_Image.sprite = m_CenterBannerSprite[CenterbannerIndex];
        selfClueAd_Image.SetActive(true);
    }

    //点击自己的横条广告
    private void Btn_SelfBottmBanner()
    {
        // Reports the index of the sprite last shown in the bottom slot.
        GameAnalysis.ClickMoreGame(BottmbannerIndex);
        Application.OpenURL(AppConst.MoreGameURL);
    }

    //点击自己的方形广告
    private void Btn_SelfCenterBanner()
    {
        GameAnalysis.ClickMoreGame(CenterbannerIndex);
        Application.OpenURL(AppConst.MoreGameURL);
    }

    public void Btn_BgTouch()
    {
        Debug.Log("-------------------------方形广告背景 空白背景 点击 ------");
        HideClueAd();
    }



    /// <summary>
    /// 能不能显示商店买的广告
    /// </summary>
    /// <returns><c>true</c>, if show pause was caned, <c>false</c> otherwise.</returns>
    public bool CanShowPause()
    {
        if (NorvarioSDK.SdkType() == IAPTYPE.Local)
        {
            return true;
        }

        // Starts true and turns false if a purchase is in progress, an interstitial is flagged,
        // the TT ad manager is not initialized, or the no-network panel is visible.
        bool canShow = true;
        if (IAPManager.Instance.m_IsPurchasing)
        {
            canShow = false;
        }
        if (Instance.m_IsInterstitial)
        {
            canShow = false;
        }
        if (!TTAdsMgr.Instance.IsInitOk)
        {
            canShow = false;
        }

        if (NoNetWorkTipObj.activeInHierarchy)
        {
            canShow = false;
        }

        return canShow;
    }
}
