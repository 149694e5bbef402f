using UnityEngine;

/// <summary>
/// 弹窗基类. Its open and close buttons hand it to MissionManager, which keeps the pop stack.
/// </summary>
public class PopBase : MonoBehaviour
{
    /// <summary>
    /// 显示背景遮罩
    /// </summary>
    public bool m_ShowFg = true;

    /// <summary>
    /// A pop starts closed.
    /// </summary>
    public virtual void Init(params string[] paramters)
    {
        gameObject.SetActive(false);
    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }

    public void Btn_Open()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        MissionManager.Instance.OpenPop(this);
    }

    public void Btn_Close()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        MissionManager.Instance.ClosePop();
    }
}
