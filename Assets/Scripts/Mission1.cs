/*
 * Runs chapter 1. Init shows the exit cursor from saved operation flags, swaps any M1Knife2 in the
 * bag for M1Knife, and on a fresh start clears tip and mission data and plays the scripted guide.
 * The public methods are scene operation handlers that read flags through
 * GameDataManager.GetOpreationData and act on the Window_Bag window. Init shows the exit cursor
 * when both OpenM1Door and SetM1AllStones are recorded. OpenM1Door shows it if SetM1AllStones
 * already is. Btn_Next leaves the chapter only once SetM1AllStones is recorded.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 章节1逻辑
/// </summary>
public class Mission1 : MissionBase
{
    #region 成员变量
    /// <summary>
    /// 前往下一章节的图标
    /// </summary>
    public Image m_NextMissionCursor;

    public Image m_SetDoorHandImage;

    public Image m_ShovelImage;
    #endregion

    #region 重载
    public override void Init(MissionName Name)
    {
        base.Init(Name);

        // Shows the exit cursor again on re-entry when both the door and the stones flags are
        // already recorded.
        if(GameDataManager.GetOpreationData("OpenM1Door")&&GameDataManager.GetOpreationData("SetM1AllStones"))
        {
            m_NextMissionCursor.Visiable();
        }

        //把小刀2换成小刀
        for (int i = 0; i < GameDataManager.m_BagData.Count;i++ )
        {
            // Each M1Knife2 entry adds one M1Knife through the bag window and then deletes
            // M1Knife2.
            if(GameDataManager.m_BagData[i]=="M1Knife2")
            {
                Window_Bag m_WindowBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                m_WindowBag.GetItem(GameDataManager.GetItemInfo("M1Knife"),false,true);
                m_WindowBag.DeleteItem("M1Knife2");
            }
        }
        // Until WatchChat30 is recorded, every Init clears tip and mission data and starts the
        // guide from its first chat.
        if(!GameDataManager.GetOpreationData("WatchChat30"))
        {
            TipManager.Instance.ClearData();
            GameDataManager.ClearMissionData();
            ShowGuide();
        }
    }

    /// <summary>
    /// Each chat or guided click starts only from the completion callback of the one before it. The
    /// fixed order is chat 1, chat 27, click Guide1, chat 28, clicks Guide2 and Guide3, chat 29,
    /// clicks Guide4 to Guide6, then chat 30.
    /// </summary>
    void ShowGuide()
    {
        Window_Chat.StartChat("1", () =>
        {
            Window_Chat.StartChat("27", () =>
            {
                UIRoot.Instance.m_Guide.InitClick(new Vector2(227, 93), 60, "Guide1", () =>
                {
                    Window_Chat.StartChat("28", () =>
                    {
                        UIRoot.Instance.m_Guide.InitClick(new Vector2(324, 0), 60, "Guide2", () =>
                        {
                            UIRoot.Instance.m_Guide.InitClick(new Vector2(221, 25), 60, "Guide3", () =>
                            {
                                Window_Chat.StartChat("29", () =>
                                {
                                    UIRoot.Instance.m_Guide.InitClick(new Vector2(382, 262), 60, "Guide4", () =>
                                    {
                                        UIRoot.Instance.m_Guide.InitClick(new Vector2(0,-134), 60, "Guide5", () =>
                                        {
                                            UIRoot.Instance.m_Guide.InitClick(new Vector2(291, 201), 60, "Guide6", () =>
                                            {
                                                Window_Chat.StartChat("30", () =>
                                                {
                                                }, true);
                                            }, 0);
                                        }, 0);
                                    }, 0);
                                },false);
                            }, 0);
                        }, 0);
                    }, false);
                }, 0);
            }, false);
        }, false);
    }

    public override void Open()
    {
        base.Open();
        SoundManager.Instance.PlayBGM(SoundName.bgm1);
        // Reports level 1 to analytics for this chapter, while Mission2 reports 4.
        GameAnalysis.SetUserLevel(1);
    }

    #endregion

    #region 逻辑
    /// <summary>
    /// 预设M1门把手
    /// </summary>
    public void PreSetM1DoorHand()
    {
        m_SetDoorHandImage.Show();
    }

    /// <summary>
    /// 蔡酒瓶盖
    /// </summary>
    public void CutM1Brand()
    {
        // The selected bag item is used only once CutM1Turnip is recorded; otherwise the call does
        // nothing.
        if (GameDataManager.GetOpreationData("CutM1Turnip"))
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).UseItem(true);
    }

    /// <summary>
    /// All four dish handlers share DeleteRag, so the rag leaves the bag after whichever dish is
    /// cleaned last, in any order.
    /// </summary>
    public void CleanM1Dish1()
    {
        DeleteRag();
    }

    public void CleanM1Dish2()
    {
        DeleteRag();
    }

    public void CleanM1Dish3()
    {
        DeleteRag();
    }

    public void CleanM1Dish4()
    {
        DeleteRag();
    }

    /// <summary>
    /// 当都洗过时，删除捡到的抹布
    /// </summary>
    void DeleteRag()
    {
        // The non-short-circuit & reads all four flags every time, and the result is true only
        // when each CleanM1Dish flag is recorded.
        bool m_IsCleanFinish = GameDataManager.GetOpreationData("CleanM1Dish1") & GameDataManager.GetOpreationData("CleanM1Dish2")
            & GameDataManager.GetOpreationData("CleanM1Dish3") & GameDataManager.GetOpreationData("CleanM1Dish4");
        if(m_IsCleanFinish)
        {
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem("M1Rag");
        }
    }

    /// <summary>
    /// 先预设挖土
    /// </summary>
    public void PreShovelM1Earth()
    {
        m_ShovelImage.Visiable();
        // Moves the shovel to (-137, -98) in 0.5 s, then turns it to 10 degrees in 0.5 s, with the
        // tween returned by Hide appended as the last step.
        DOTween.Sequence()
            .Append(m_ShovelImage.rectTransform.DOAnchorPos(new Vector2(-137, -98), 0.5f))
            .Append(m_ShovelImage.rectTransform.DORotate(new Vector3(0, 0, 10), 0.5f))
            .Append(m_ShovelImage.Hide())
            ;
    }

    public void OpenM1Door()
    {
        if(GameDataManager.GetOpreationData("SetM1AllStones"))
        {
            m_NextMissionCursor.Show();
        }
    }

    /// <summary>
    /// 去下一个章节
    /// </summary>
    public void Btn_Next()
    {
        if(GameDataManager.GetOpreationData("SetM1AllStones"))
        {
            // Once all stones are set, goes to chapter index 1 and saves Mission1Finish as "1".
            GameManager.Instance.GoTo(1, true);
            GameDataManager.SaveSetting("Mission1Finish", "1");
        }
        else
        {
            // With stones not yet set, tip 2051 shows when all three colours were picked up, and
            // tip 2045 shows otherwise.
            bool m_GetAllStones = GameDataManager.GetOpreationData("GetM1StoneBlue") && GameDataManager.GetOpreationData("GetM1StoneGreen") && GameDataManager.GetOpreationData("GetM1StoneRed");
            if(m_GetAllStones)
            {
                UIRoot.Instance.ShowTop("2051");
            }
            else
            {
                UIRoot.Instance.ShowTop("2045");
            }
        }
    }
    #endregion
}
