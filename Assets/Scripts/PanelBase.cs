using UnityEngine;

/// <summary>
/// 面板基类. Its open and close buttons hand it to MissionManager, which keeps the panel stack.
/// </summary>
public class PanelBase : MonoBehaviour
{
    /// <summary>
    /// Element 0: a fade to black surrounds the open and the close.
    /// </summary>
    public bool[] m_IsDrakOpenClose = new bool[] { false };

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }

    public void Btn_Open()
    {
        MissionManager.Instance.OpenPanel(this);
    }

    public void Btn_Close()
    {
        MissionManager.Instance.ClosePanel();
    }
}
