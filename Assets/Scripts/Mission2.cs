/*
 * Runs chapter 2. Init builds paused, looping DOTween animations for the biscuits and the
 * windmill, resumes the biscuits if SetM2Button is already recorded, and plays Anim1 until
 * WatchChat4 is recorded. Update starts the windmill once OpenM2WindMill is recorded. The public
 * methods play one-shot animations for the knife, bucket, rope and bird.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission2 : MissionBase
{
    #region 成员变量
    /// <summary>
    /// 小刀
    /// </summary>
    public Image m_KnifeImage;
    /// <summary>
    /// 绳子
    /// </summary>
    public Image m_RopeDown;

    /// <summary>
    /// 点击触发
    /// </summary>
    public Image m_DropTrigger;

    /// <summary>
    /// 水桶
    /// </summary>
    public RectTransform m_BucketTrans;

    /// <summary>
    /// 小鸟
    /// </summary>
    public RectTransform m_BirdTrans;

    public RectTransform[] m_BiscuitTrans;

    public RectTransform m_WindowMillTrans;
    #endregion

    #region 重载
    public override void Init(MissionName Name)
    {
        base.Init(Name);

        //饼干运动动画
        for(int i = 0;i < m_BiscuitTrans.Length;i++)
        {
            // Each biscuit slides to x 413 over 10 s, forever, starting i seconds late, so three
            // biscuits start at 0, 1 and 2 s. Auto-kill is off so the paused tween survives to be
            // played later.
            m_BiscuitTrans[i].DOAnchorPosX(413, 10).SetLoops(-1, LoopType.Restart).SetDelay(i).SetAutoKill(false).SetEase(Ease.Linear).Pause();
            // Random.Range with ints excludes the maximum, so each full turn takes 2 or 3 seconds.
            m_BiscuitTrans[i].DORotate(new Vector3(0, 0, -360), Random.Range(2, 4), RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetAutoKill(false).SetEase(Ease.Linear).Pause();
        }
        if(GameDataManager.GetOpreationData("SetM2Button"))
        {
            for(int i = 0;i < m_BiscuitTrans.Length;i++)
            {
                // Restores moving biscuits on re-entry, matching what SetM2Button does during
                // play.
                m_BiscuitTrans[i].DOPlayForward();
            }
            
        }

        m_WindowMillTrans.DORotate(new Vector3(0, 0, -360), 3f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetAutoKill(false).SetEase(Ease.Linear).Pause();

        if(!GameDataManager.GetOpreationData("WatchChat4"))
        {
            WindowManager.Instance.OpenWindow<Window_Anim>(WindowName.Window_Anim).OpenAnim("Anim1");
        }
    }

    public override void Open()
    {
        base.Open();
        SoundManager.Instance.PlayBGM(SoundName.bgm2);
        GameAnalysis.SetUserLevel(4);
    }

    private void Update()
    {
        // Checked every frame, so the paused windmill tween from Init starts on the first frame
        // after the flag is recorded.
        if(GameDataManager.GetOpreationData("OpenM2WindMill"))
        {
            m_WindowMillTrans.DOPlayForward();
        }
    }

    #endregion

    #region 逻辑
    /// <summary>
    /// M2剪断绳子
    /// </summary>
    public void PreCutM2Rope()
    {
        m_KnifeImage.Visiable();
        m_KnifeImage.rectTransform.DOAnchorPosX(402, 0.5f).OnComplete(()=> 
        { 
            m_KnifeImage.Hide(); 
        });
    }


    /// <summary>
    /// M2水桶掉入
    /// </summary>
    public void PreDropM2Bucket()
    {
        //关闭trigger
        m_DropTrigger.raycastTarget = false;
        // Disabling raycasts stops the trigger from being clicked again. The bucket grows to 87 by
        // 250 and yoyos back, in two 1 s loops.
        m_BucketTrans.DOSizeDelta(new Vector2(87, 250), 1f).SetLoops(2, LoopType.Yoyo);
    }

    /// <summary>
    /// M2 绳子棒棒糖下落
    /// </summary>
    public void SetM2Lollipop()
    {
        // Reset to empty first so the rope always fills from 0 to 1 over 1 s after a 1 s delay,
        // even on repeated calls.
        m_RopeDown.fillAmount = 0;
        
        m_RopeDown.DOFillAmount(1, 1f).SetDelay(1f);
    }

    /// <summary>
    /// M2 鸟吃饼干
    /// </summary>
    public void SetM2BirdFood()
    {
        // Snaps the bird to its start point before the 0.5 s move that follows a 1 s delay, so
        // each call plays from the same place.
        m_BirdTrans.anchoredPosition = new Vector2(440, 283.5f);
        m_BirdTrans.DOAnchorPos(new Vector2(157, 21.5f), 0.5f).SetDelay(1f);
    }

    /// <summary>
    /// 小鸟吃饼干后执行的动画
    /// </summary>
    public void SetM2Button()
    {
        for (int i = 0; i < m_BiscuitTrans.Length; i++)
        {
            m_BiscuitTrans[i].DOPlayForward();
        }
    }

    /// <summary>
    /// 前往下个章节
    /// </summary>
    public void Btn_Next()
    {
        GameManager.Instance.GoTo(2, true);
        GameDataManager.SaveSetting("Mission2Finish", "1");
    }
    #endregion
}
