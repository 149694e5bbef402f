/*
 * Handles the M1 mouse hole popup. Using M1MouseTrap sets the trap and shows the brick, and a 5 s
 * coroutine then reveals the copper key and hides the brick. Btn_GetKey puts M1Key in the bag.
 * m_SetMouseTrip and m_GetKey mirror the saved flags, so Init and Close can show the key without
 * the wait.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class Pop1MouseHole : PopBase
{
    /// <summary>
    /// 扫描器
    /// </summary>
    public Image m_SetTrigger;

    /// <summary>
    /// 设置捕鼠夹
    /// </summary>
    public Image m_SetMouseTripImage;

    /// <summary>
    /// 砖块
    /// </summary>
    public Image m_BrandImage;

    /// <summary>
    /// 铜钥匙
    /// </summary>
    public Image m_KeyImage;

    /// <summary>
    /// 是否设置陷阱
    /// </summary>
    private bool m_SetMouseTrip;

    /// <summary>
    /// 是否拿过钥匙
    /// </summary>
    private bool m_GetKey;

    public override void Init(params string[] paramters)
    {
        // Cached so Close can check state without rereading saved data. Btn_SetMouseTrip and
        // Btn_GetKey update these together with the saved flags.
        m_SetMouseTrip = GameDataManager.GetOpreationData("SetM1MouseTrap");
        m_GetKey = GameDataManager.GetOpreationData("GetM1Key");
        if (m_SetMouseTrip)
        {
            m_SetMouseTripImage.Visiable();
            // Reopening after the trap was set but before taking the key skips the 5 s wait: the
            // key shows, the brick hides and the trigger is blocked.
            if(!m_GetKey)
            {
                m_KeyImage.Visiable(true);
                m_BrandImage.InVisiable(false);
                m_SetTrigger.raycastTarget = false;
            }
        }
    }

    public override void Close()
    {
        base.Close();

        // If the popup closes while the key image is still not clickable and the trap is set, this
        // shows the key at once instead of waiting for WaitForMouse.
        if(!m_GetKey)
        {
            if(!m_KeyImage.raycastTarget)
            {
                if(m_SetMouseTrip)
                {
                    m_KeyImage.Visiable(true);
                    m_BrandImage.InVisiable();
                }
            }
        }

    }

    /// <summary>
    /// 设置捕鼠夹
    /// </summary>
    public void Btn_SetMouseTrip()
    {
        Window_Bag m_Window_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if(m_Window_Bag.IsSelect("M1MouseTrap"))
        {
            GameDataManager.SaveOperationData("SetM1MouseTrap");
            m_SetMouseTrip = true;
            m_Window_Bag.UseItem(true);
            m_SetMouseTripImage.Show();
            m_BrandImage.Show();
            m_SetTrigger.raycastTarget = false;
            // The key appears when WaitForMouse finishes, or earlier through Close or the next
            // Init.
            StartCoroutine(WaitForMouse());
            Window_Chat.ChargeStartChat("21", true);
        }
        else
        {
            UIRoot.Instance.ShowTop("2020");
        }
    }

    /// <summary>
    /// 拿到钥匙
    /// </summary>
    public void Btn_GetKey()
    {
        WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).GetItem(GameDataManager.GetItemInfo("M1Key"), true, true);
        GameDataManager.SaveOperationData("GetM1Key");
        m_KeyImage.Hide(false);
        // Setting this stops Close from showing the key again.
        m_GetKey = true;
    }

    /// <summary>
    /// 等待老鼠跑出去
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForMouse()
    {
        yield return new WaitForSeconds(5f);
        m_KeyImage.Visiable(true);
        m_BrandImage.InVisiable();
    }
}
