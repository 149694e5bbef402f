using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 对话. Shows a chat's paragraphs one a click, each with its speaker.
/// </summary>
public class Window_Chat : WindowBase
{
    public Text m_ContentText;
    public Image m_ManImage;
    /// <summary>
    /// 说话人,按组号
    /// </summary>
    public Sprite[] m_ManSprites;

    private string m_ChatID;
    private string[] m_Paragraphs;
    private int m_Index;
    private Action m_OnFinish;
    private bool m_IsSave;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(Btn_Next);
    }

    /// <summary>
    /// After the last paragraph the window closes, saves WatchChat + ID when IsSave, then runs
    /// OnFinish.
    /// </summary>
    public static void StartChat(string ID, Action OnFinish, bool IsSave)
    {
        Window_Chat window = WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
        window.m_ChatID = ID;
        window.m_Paragraphs = GameDataManager.m_ChatParagraphDic[ID];
        window.m_Index = 0;
        window.m_OnFinish = OnFinish;
        window.m_IsSave = IsSave;
        window.ShowParagraph();
    }

    /// <summary>
    /// Starts the chat only when it has not been watched yet.
    /// </summary>
    public static void ChargeStartChat(string ID, bool IsSave)
    {
        if (!GameDataManager.GetOpreationData("WatchChat" + ID))
        {
            StartChat(ID, null, IsSave);
        }
    }

    void ShowParagraph()
    {
        string paragraph = m_Paragraphs[m_Index];
        m_ContentText.text = LanguageManager.Instance.GetText(paragraph);
        int man;
        if (GameDataManager.m_ChatManDic.TryGetValue(paragraph, out man) && man < m_ManSprites.Length)
        {
            m_ManImage.sprite = m_ManSprites[man];
        }
    }

    public void Btn_Next()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        m_Index++;
        if (m_Index < m_Paragraphs.Length)
        {
            ShowParagraph();
            return;
        }
        Close();
        if (m_IsSave)
        {
            GameDataManager.SaveOperationData("WatchChat" + m_ChatID);
        }
        Action onFinish = m_OnFinish;
        m_OnFinish = null;
        if (onFinish != null)
        {
            onFinish();
        }
    }
}
