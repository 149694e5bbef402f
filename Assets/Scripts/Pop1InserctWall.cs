/*
 * Animates the M1 wall line segments. Init builds one paused, infinitely looping DOTween sequence
 * per segment, Open plays them all and Close pauses them, so they run only while the popup is
 * open. Init must run before Open or Close, because both walk m_InserctTweeners.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// M1墙上黄色线段
/// </summary>
public class Pop1InserctWall : PopBase
{
    /// <summary>
    /// 线段
    /// </summary>
    public RectTransform[] m_InserctTrans;

    /// <summary>
    /// 动画
    /// </summary>
    private Sequence[] m_InserctTweeners;

    public override void Init(params string[] paramters)
    {
        // The array is sized from m_InserctTrans, but indices 0 to 3 are filled here, so the
        // inspector list needs exactly four transforms.
        m_InserctTweeners = new Sequence[m_InserctTrans.Length];
        //C
        m_InserctTweeners[0] = DOTween.Sequence()
            .Insert(0, m_InserctTrans[0].parent.DORotate(new Vector3(0, 0, -360), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear))
            .SetLoops(-1, LoopType.Restart)
            .Pause()
            .SetAutoKill(false);

        //Z
        m_InserctTweeners[1] = DOTween.Sequence()
            .Insert(0, m_InserctTrans[1].DOAnchorPosX(50, 1f))
            .Insert(1, m_InserctTrans[1].DORotate(new Vector3(0, 0, -90), 0.1f, RotateMode.LocalAxisAdd))
            .Insert(1, m_InserctTrans[1].DOAnchorPosY(150, 1f))
            .Insert(2, m_InserctTrans[1].DORotate(new Vector3(0, 0, -90), 0.1f, RotateMode.LocalAxisAdd))
            .Insert(2, m_InserctTrans[1].DOAnchorPosX(250, 1f))
            .Insert(3, m_InserctTrans[1].DORotate(new Vector3(0, 0, -90), 0.1f, RotateMode.LocalAxisAdd))
            .Insert(3, m_InserctTrans[1].DOAnchorPosY(50, 1f))
            .SetLoops(-1, LoopType.Restart)
            .Pause()
            .SetAutoKill(false);

        //U
        m_InserctTweeners[2] = DOTween.Sequence()
            .Insert(0, m_InserctTrans[2].DOAnchorPosX(-250, 1f).SetEase(Ease.Linear))
            .Insert(1, m_InserctTrans[2].DORotate(new Vector3(0, 0, -120), 0.1f, RotateMode.LocalAxisAdd))
            .Insert(1, m_InserctTrans[2].DOAnchorPos(new Vector2(-150, -50), 1f).SetEase(Ease.Linear))
            .Insert(2, m_InserctTrans[2].DORotate(new Vector3(0, 0, -120), 0.1f, RotateMode.LocalAxisAdd))
            .Insert(2, m_InserctTrans[2].DOAnchorPos(new Vector2(-50, -150), 1f).SetEase(Ease.Linear))
            .SetLoops(-1, LoopType.Restart)
            .Pause()
            .SetAutoKill(false);

        //N
        m_InserctTweeners[3] = DOTween.Sequence()
            .Insert(0, m_InserctTrans[3].DOAnchorPos(new Vector2(150, -150), 1f).SetEase(Ease.Linear))
            .Insert(1, m_InserctTrans[3].DORotate(new Vector3(0, 0, -90), 0.1f, RotateMode.LocalAxisAdd))
            .Insert(1, m_InserctTrans[3].DOAnchorPos(new Vector2(50, -100), 1f).SetEase(Ease.Linear))
            .Insert(2, m_InserctTrans[3].DORotate(new Vector3(0, 0, -90), 0.1f, RotateMode.LocalAxisAdd))
            .Insert(2, m_InserctTrans[3].DOAnchorPos(new Vector2(150, -50), 1f).SetEase(Ease.Linear))
            .Insert(3, m_InserctTrans[3].DORotate(new Vector3(0, 0, -90), 0.1f, RotateMode.LocalAxisAdd))
            .Insert(3, m_InserctTrans[3].DOAnchorPos(new Vector2(250, -100), 1f).SetEase(Ease.Linear))
            .SetLoops(-1, LoopType.Restart)
            .Pause()
            .SetAutoKill(false);

    }

    public override void Open()
    {
        base.Open();
        for(int i = 0;i < m_InserctTweeners.Length;i++)
        {
            // Because auto-kill is off, PlayForward resumes the sequences from where Close paused
            // them.
            m_InserctTweeners[i].PlayForward();
        }
    }

    public override void Close()
    {
        base.Close();
        for (int i = 0; i < m_InserctTweeners.Length; i++)
        {
            m_InserctTweeners[i].Pause();
        }
    }
}
