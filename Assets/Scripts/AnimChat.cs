using System.Collections;
using UnityEngine;

/// <summary>
/// On an animation shown by Window_Anim: when it has played, its chat starts (saved as watched),
/// and the animation window closes after the chat.
/// </summary>
public class AnimChat : MonoBehaviour
{
    public string m_ChatID;
    public float m_AnimTime = 3f;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(m_AnimTime);
        Window_Chat.StartChat(m_ChatID, () =>
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Anim);
        }, true);
    }
}
