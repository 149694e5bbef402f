/*
 * Handles the M1 bed trap popup. When M1Broom is selected in the bag, Btn_SetBroom uses it,
 * records SetM1Broom, lowers the broom and blocks the trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// M1床陷阱
/// </summary>
public class Pop1BedDown : PopBase
{
    /// <summary>
    /// 扫描器
    /// </summary>
    public Image m_Trigger;

    /// <summary>
    /// 扫帚
    /// </summary>
    public RectTransform m_BroomTrans;

    public override void Init(params string[] paramters)
    {
        // Shows the lowered broom and blocked trigger again only while SetM1Broom is recorded and
        // GetM1Knife is not. Once the knife is taken, the popup opens in its default layout.
        if(!GameDataManager.GetOpreationData("GetM1Knife") && GameDataManager.GetOpreationData("SetM1Broom"))
        {
            m_Trigger.raycastTarget = false;
            m_BroomTrans.anchoredPosition = new Vector2(m_BroomTrans.anchoredPosition.x,-45);
        }
    }

    /// <summary>
    /// 设置陷阱
    /// </summary>
    public void Btn_SetBroom()
    {
        if(WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).IsSelect("M1Broom"))
        {
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).UseItem(true);
            GameDataManager.SaveOperationData("SetM1Broom");
            m_BroomTrans.DOAnchorPosY(-45, 0.5f);
            m_Trigger.raycastTarget = false;
        }
        else if(!GameDataManager.GetOpreationData("GetM1Knife"))
        {
            UIRoot.Instance.ShowTop("2011");
        }
    }
}
