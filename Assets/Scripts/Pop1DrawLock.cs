/*
 * Drawer lock popup. Opening places the open part at y -135 and unlocking slides it to y -134.
 * Closing before OpenM1DrawLock is recorded plays chat 31 and then repeats the Guide4 click.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pop1DrawLock : LockSpriteBase
{
    public RectTransform m_OpenTrans;
    protected override void OpenInit()
    {
            base.OpenInit();
            m_OpenTrans.anchoredPosition = new Vector2(0, -135);
    }

    public override void Close()
    {
        base.Close();
        if(!GameDataManager.GetOpreationData("OpenM1DrawLock"))
        {
            Window_Chat.StartChat("31", () =>
            {
                UIRoot.Instance.m_Guide.InitClick(new Vector2(382, 262), 60, "Guide4", () =>
                {
                }, 0);
            }, true);
        }
    }

    public override void LockOpen()
    {
            base.LockOpen();
            m_OpenTrans.DOAnchorPosY(-134, 0.5f);
    }
}
