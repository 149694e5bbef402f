using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The component of the UIRoot prefab: the canvas, the mission and pop panels, the window layers
/// and the overlays (floating text, top tip, loading cover, black fade, pops' backdrop, guide).
/// </summary>
public class UIRoot : MonoBehaviour
{
    public static UIRoot Instance
    {
        get;
        private set;
    }

    public Canvas m_Canvas;
    public RectTransform m_MissionPanel;
    public RectTransform m_PopPanel;
    /// <summary>
    /// 窗口层级,按Depth排列
    /// </summary>
    public RectTransform[] m_WindowLayers;
    public Image m_PopsBg;
    public Image m_Black;
    public GameObject m_Loading;
    public Text m_FloatingText;
    public Text m_TopText;
    public Guide m_Guide;
    /// <summary>
    /// 设计分辨率
    /// </summary>
    public Vector2 m_DesignSize = new Vector2(1136, 640);

    /// <summary>
    /// Scale that makes a design-size background cover the whole canvas.
    /// </summary>
    public Vector3 m_FullScreenScale
    {
        get;
        private set;
    }

    public Vector2 m_FullScreenSize
    {
        get;
        private set;
    }

    public void Init()
    {
        Instance = this;
        m_FullScreenSize = m_Canvas.GetRectTransform().sizeDelta;
        float scale = System.Math.Max(m_FullScreenSize.x / m_DesignSize.x, m_FullScreenSize.y / m_DesignSize.y);
        m_FullScreenScale = new Vector3(scale, scale, 1);
    }

    public void ShowFloatingText(TextID ID, bool AutoHide)
    {
        ShowFloatingText(LanguageManager.Instance.GetText(((int)ID).ToString()), AutoHide);
    }

    /// <summary>
    /// AutoHide: the text goes after two seconds; otherwise it stays until the next one.
    /// </summary>
    public void ShowFloatingText(string Text, bool AutoHide)
    {
        m_FloatingText.text = Text;
        m_FloatingText.Visiable(false);
        CoroutineManager.Instance.RemoveCoroutine("FloatingText");
        if (AutoHide)
        {
            CoroutineManager.Instance.AddCoroutine("FloatingText", HideLater(m_FloatingText.gameObject, 2f));
        }
    }

    /// <summary>
    /// Shows the LanguageText of that id at the top for three seconds.
    /// </summary>
    public void ShowTop(string ID)
    {
        m_TopText.text = LanguageManager.Instance.GetText(ID);
        m_TopText.Visiable(false);
        CoroutineManager.Instance.AddCoroutine("ShowTop", HideLater(m_TopText.gameObject, 3f));
    }

    /// <summary>
    /// Nothing else takes the loading cover down, so it goes by itself half a second later.
    /// </summary>
    public void ShowLoading(bool Show)
    {
        m_Loading.SetActive(Show);
        if (Show)
        {
            CoroutineManager.Instance.AddCoroutine("Loading", HideLater(m_Loading, 0.5f));
        }
    }

    IEnumerator HideLater(GameObject go, float Time)
    {
        yield return new WaitForSeconds(Time);
        go.SetActive(false);
    }

    /// <summary>
    /// Fades to black (at once when Immediately), then runs the action.
    /// </summary>
    public void ShowBlack(bool Immediately, Action CallBack)
    {
        m_Black.SetActive(true);
        m_Black.raycastTarget = true;
        m_Black.DOFade(1, Immediately ? 0 : 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (CallBack != null)
            {
                CallBack();
            }
        });
    }

    public void HideBlack(bool Immediately, Action CallBack)
    {
        m_Black.DOFade(0, Immediately ? 0 : 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            m_Black.SetActive(false);
            if (CallBack != null)
            {
                CallBack();
            }
        });
    }

    /// <summary>
    /// The pops' backdrop: shaded when ShowFg, sized to the top pop.
    /// </summary>
    public void ShowPops(bool ShowFg, Vector2 Size)
    {
        m_PopsBg.SetActive(true);
        m_PopsBg.SetAlpha(ShowFg ? 150 : 0);
        m_PopsBg.rectTransform.sizeDelta = Size;
        m_PopsBg.transform.SetAsFirstSibling();
    }

    public void HidePops()
    {
        m_PopsBg.SetActive(false);
    }
}
