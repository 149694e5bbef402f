/*
 * Start screen that picks a mission, swaps title art and text with the language, and sends buttons
 * on to other windows. Init restores the last-played mission index and scales the background to
 * full screen. Start subscribes to language changes and, after a one-second delay, asks the SDK
 * for a pending payment and hands it to the store window's BuyProductCall. m_SelectIndex is shared
 * by the carousel, delete and start actions. Mission unlocks are read from settings keys of the
 * form "Mission" plus the index.
 */
using Norvario.SDK;
using UnityEngine;
using UnityEngine.UI;

public class Window_Start : WindowBase
{
    public Image m_MissionImage;
    public Image m_MissionLock;
    public Image m_MoreGameTrigger;
    public Image m_Next;
    public Image m_Prev;
    public Text m_MissionName;
    public Text m_RestoreText;
    public Sprite[] m_MissionSprites;
    public RectTransform m_BgTrans;
    public RectTransform m_MaskTrans;
    public RectTransform m_RestoreBgTrans;
    public GameObject m_MissionSelectPanel;
    public Image m_TitleImage;
    /// <summary>
    /// Index of the mission shown in the carousel; it also selects the sprite, the name text key
    /// and the save data that DeleteSave clears.
    /// </summary>
    private int m_SelectIndex;
    private int m_NowLanguage;

    public override void Init(WindowName Name)
    {
        base.Init(Name);

        // -1 means no remembered mission, so the index keeps its current value, which is 0 on the
        // first Init.
        if (GameDataManager.LastMission != -1)
        {
            m_SelectIndex = GameDataManager.LastMission;
        }

        m_MissionImage.sprite = m_MissionSprites[m_SelectIndex];
                Vector3 scale = UIRoot.Instance.m_FullScreenScale;
        m_BgTrans.localScale = scale;
        m_MaskTrans.localScale = scale;
    }
    private void Start()
    {
        // Removed again in OnDestroy, so the center stops calling into this window once it is
        // destroyed.
        NotificationCenter.Instance.addObserver(Data => RefreshLanguage(), this, NotificationName.RefreshLanguage);

        CoroutineManager.Instance.DelayStart(1f, () =>
        {

            // value2 is read as a product ID; if it does not parse as an integer, the callback
            // does nothing.
            LorroFen_SDK.CheckPay((value1, value2) =>
            {

                int id = 0;
                Debug.Log("-------CheckPay-------" + value2);
                if (int.TryParse(value2, out id))
                {
                    int BuyNum = IAPManager.Instance.GetBuyNumByID(id);
                    IAPResult iapresult = new IAPResult();
                    iapresult.ID = id;
                    iapresult.BuyNum = BuyNum;
                    Window_Store storeWindow = Window_Store.GetWindow();
                    // If the store is not open, it is opened only to run BuyProductCall and then
                    // closed at once; the null item means no store row is hidden.
                    if (storeWindow != null)
                    {
                        storeWindow.BuyProductCall(true, iapresult, null);
                    }
                    else
                    {
                        Window_Store.OpenWindow().BuyProductCall(true, iapresult, null);
                        WindowManager.Instance.CloseWindow(WindowName.Window_Store);
                    }
                }

            });
        });
    }
    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveObserver(this);
    }
    public override void Open()
    {
        base.Open();
        RefreshLanguage();

        // The trigger is only ever enabled here and never disabled.
        if (GameDataManager.ServerBackInfo && GameDataManager.IsShowAd)
        {
            m_MoreGameTrigger.enabled = true;
        }

        SoundManager.Instance.PlayBGM(SoundName.bgm1);
    }
    public void RefreshLanguage()
    {
        if (m_NowLanguage == GameDataManager.Language)
        {
            return;
        }
        // Mission names use text keys offset by 150, so index 2 reads key "152".
        m_MissionName.text = LanguageManager.Instance.GetText((m_SelectIndex + 150).ToString());
        m_NowLanguage = GameDataManager.Language;
        if (GameDataManager.Language == 1)
        {
            m_TitleImage.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Logo_Cn");
        }
        else
        {
            m_TitleImage.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "logo_EN");
        }
        // Resizes the image to the newly loaded sprite, because the two logos can differ in size.
        m_TitleImage.SetNativeSize();
    }
    public void DeleteSave()
    {
        GameDataManager.ClearMissionDatas(m_SelectIndex);
        MissionManager.Instance.ClearAll();
        // Resetting LastMission makes the next Init keep the current index instead of restoring
        // the cleared mission.
        GameDataManager.LastMission = -1;
    }
    public void RefreshMission(int index)
    {
        m_SelectIndex = index;
        m_MissionImage.sprite = m_MissionSprites[m_SelectIndex];
        m_MissionName.text = LanguageManager.Instance.GetText((m_SelectIndex + 150).ToString());
        if (GameDataManager.GetSetttingData("Mission" + index, false))
        {
            m_MissionLock.enabled = false;
        }
        else
        {
            m_MissionLock.enabled = true;
        }
        // The arrows are bounded to the range 0..4 here, whatever m_MissionSprites.Length is.
        if (index <= 0)
        {
            m_Prev.enabled = false;
        }
        else
        {
            m_Prev.enabled = true;
        }
        if (index >= 4)
        {
            m_Next.enabled = false;
        }
        else
        {
            m_Next.enabled = true;
        }
    }
    public void Btn_Like()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Window_Link.OpenWindow();
    }
    public void Btn_MoreGame()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        AppConst.OpenMoreGame();
    }
    public void Btn_Store()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }
    public void Btn_SettingClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).m_HorizontalGo.SetActive(false);
    }
    public void Btn_GiftKey()
    {
        Window_GiftKey.OpenWindow();
    }
    public void Btn_Restore()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        IAPManager.Instance.RestoreTransaction(null);
    }
    public void Btn_MissionNext(int value)
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Adding Length keeps the dividend non-negative, because C# % keeps the sign of its left
        // operand. With 5 sprites, 0 + -1 + 5 = 4 wraps left, and 4 + 1 + 5 = 10, 10 % 5 = 0 wraps
        // right.
        m_SelectIndex = ((m_SelectIndex + value) + m_MissionSprites.Length) % m_MissionSprites.Length;
        RefreshMission(m_SelectIndex);
    }
    public void Btn_MissionClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Clicking a locked mission only plays the sound.
        if (GameDataManager.GetSetttingData("Mission" + m_SelectIndex, false))
        {
            GameManager.Instance.StartMission(m_SelectIndex);
        }
    }
    public void Btn_DeleteMissionInfo()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowDeleteSave(this);
    }
    public void Btn_OpenMissionPanel()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Until Mission1Finish is saved, the panel is skipped and mission 0 starts directly.
        if (GameDataManager.GetSetttingData("Mission1Finish", false))
        {
            m_MissionSelectPanel.SetActive(true);
        }
        else
        {
            GameManager.Instance.StartMission(0);
        }
    }
    public void Btn_CloseMissionPanel()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        m_MissionSelectPanel.SetActive(false);
    }
    public void Btn_DeleteInfos()
    {
        // The sound setting is read before the settings file and dictionary are wiped, then
        // written back afterward, so it survives the reset.
        var opensound = GameDataManager.IsOpenSound;
        FileManager.DeleteFile("Setting");

        // Clears save data for every MissionName value; the cast to int[] requires the enum's
        // underlying type to be int.
        int[] values = (int[])System.Enum.GetValues(typeof(MissionName));
        for (int i = 0; i < values.Length; i++)
        {
            GameDataManager.ClearMissionDatas(values[i]);
        }
        GameDataManager.m_SettingDic.Clear();
        MissionManager.Instance.ClearAll();
        // Mission 0 is unlocked again so the first mission stays playable after a reset.
        GameDataManager.SaveSetting("Mission0", "1");
        TipManager.Instance.ClearData();
        GameDataManager.IsOpenSound = opensound;
        GameDataManager.LastMission = -1;
    }
    public void Btn_OpenConsolo()
    {
    }
    public void Btn_UnlockAll()
    {
        // Unlocks Mission0 through Mission4, matching the 0..4 arrow range, and saves
        // Mission1Finish so the selection panel opens.
        for (int i = 0; i < 5; i++)
        {
            GameDataManager.SaveSetting("Mission" + i, "1");
        }
        GameDataManager.SaveSetting("Mission1Finish", "True");
    }
    public void Btn_AddGold()
    {
        GameDataManager.Gold += 500;
    }
}
