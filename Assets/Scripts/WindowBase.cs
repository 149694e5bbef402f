/*
 * Base for UI windows: Init stores the window's name, Open activates the object and moves it last
 * among its siblings so it draws on top, and Close deactivates it.
 */
using UnityEngine;

public class WindowBase : MonoBehaviour
{
    public WindowName m_WindowName { get; private set; }
    public Depth m_Depth;

    public virtual void Init(WindowName Name)
    {
        m_WindowName = Name;
    }
    public virtual void Open()
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
        transform.SetAsLastSibling();
    }
    public virtual void Close()
    {
        if (gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
    }
    public void Btn_CloseWindow()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Close();
    }
}
