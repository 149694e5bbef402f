/*
 * Tests the scripted play of Missions 1 and 2 and the mission machinery: tutorial chats and
 * guides, item operations that use up bag items, pop-up close-ups and their shared backdrop, timed
 * animations, the bag window, mission switching and fading panels. Most tests enter Mission 0
 * through EnterMission, so the tutorial is skipped and the needed items are already in the bag.
 * They then send the mission object messages such as Btn_Operation with an operation name.
 * Animation results are checked after enough game seconds for the movement to finish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests : GameTest
{
    /// <summary>
    /// Reads a UI element's anchoredPosition by scene path.
    /// </summary>
    static Vector2 Pos(string path) { return Find(path).GetComponent<RectTransform>().anchoredPosition; }
    /// <summary>
    /// Size of the shared pop-up backdrop, which follows whichever pop is on top.
    /// </summary>
    static Vector2 PopsBg { get { return Find("PopsBg").GetComponent<RectTransform>().sizeDelta; } }

    [Fact]
    public void Mission1TutorialRunsInOrderOnceAndKnife2BecomesKnife()
    {
        Launch();
        Send("Window_Start", "Btn_MissionClick");
        var steps = new List<string>();
        // 40 passes is more than the 12 steps; a pass that finds neither a chat nor a guide does
        // nothing.
        for (int i = 0; i < 40; i++)
        {
            if (Active("Window_Chat"))
            {
                steps.Add(Text("Window_Chat/Content"));
                Click("Window_Chat");
            }
            else if (Active("Guide"))
            {
                // The guide's first child is named after the scene object to click next, so its
                // name also serves as the path.
                string name = Find("Guide").transform.GetChild(0).name;
                steps.Add(name);
                Click(name);
            }
        }
        Assert.Equal(new[] { "Where am I? I am locked in the kitchen.", "I have to find a way out.", "Tap here to look.", "Guide1",
            "What you find goes into the bag.", "Guide2", "Guide3", "Select an item, then tap where to use it.", "Guide4", "Guide5", "Guide6", "Now, escape!" }, steps);
        // Finishing the tutorial saves WatchChat30, the flag EnterMission sets to skip it.
        Assert.True(GameDataManager.GetOpreationData("WatchChat30"));
        // M1Knife2 in the bag is replaced by M1Knife on entering the mission, both in the scene
        // and in the saved bag.
        GameDataManager.SaveGetBagData("M1Knife2");
        Relaunch();
        Send("Window_Start", "Btn_MissionClick");
        // The tutorial does not repeat after a relaunch.
        Assert.False(Active("Window_Chat"));
        Assert.True(Active("M1Knife"));
        Assert.False(Active("M1Knife2"));
        Assert.Equal(new[] { "M1Knife" }, GameDataManager.m_BagData);
    }

    [Fact]
    public void Mission1OperationsFollowTheirRules()
    {
        Launch();
        EnterMission(0, "M1DoorHand", "M1Knife", "M1Rag", "M1Shovel");
        var mission = (Mission1)MissionManager.Instance.m_MissionNow;
        Select("M1DoorHand");
        // The operation name travels as the SendMessage argument, and the selected item must fit
        // it.
        Send("Mission1(Clone)", "Btn_Operation", "SetM1DoorHand");
        Assert.True(mission.m_SetDoorHandImage.gameObject.activeSelf);
        Assert.True(GameDataManager.GetOpreationData("SetM1DoorHand"));
        Assert.False(Active("M1DoorHand"));

        Select("M1Knife");
        Send("Mission1(Clone)", "Btn_Operation", "CutM1Brand");
        // Cutting the brand before the turnip fails and keeps the knife.
        Assert.True(Active("M1Knife"));
        Send("Mission1(Clone)", "Btn_Operation", "CutM1Turnip");
        // The turnip cut succeeds and keeps the knife; the brand cut after it uses the knife up.
        Assert.True(GameDataManager.GetOpreationData("CutM1Turnip") && Active("M1Knife"));
        Send("Mission1(Clone)", "Btn_Operation", "CutM1Brand");
        Assert.False(Active("M1Knife"));

        Select("M1Rag");
        for (int i = 1; i <= 3; i++) Send("Mission1(Clone)", "Btn_Operation", "CleanM1Dish" + i);
        // Three dishes keep the rag; the fourth uses it up and removes it from the saved bag too.
        Assert.True(Active("M1Rag"));
        Send("Mission1(Clone)", "Btn_Operation", "CleanM1Dish4");
        Assert.False(Active("M1Rag"));
        Assert.DoesNotContain("M1Rag", GameDataManager.m_BagData);

        Select("M1Shovel");
        Send("Mission1(Clone)", "Btn_Operation", "ShovelM1Earth");
        Assert.True(mission.m_ShovelImage.gameObject.activeSelf);
        // The shovel is used up at once, leaving the bag empty while its image animates.
        Assert.Equal(new string[0], GameDataManager.m_BagData);
        Seconds(1.6f);
        Assert.False(mission.m_ShovelImage.gameObject.activeSelf);
        // After about 1.6 s the image is hidden and rests at (-137, -98), turned 10°.
        Assert.Equal(new Vector2(-137, -98), mission.m_ShovelImage.rectTransform.anchoredPosition);
        Assert.Equal(10f, mission.m_ShovelImage.transform.localEulerAngles.z, 3);

        Send("Mission1(Clone)", "Btn_Next");
        // While the door is closed, Next only shows a message, and it still does after the stones
        // are collected.
        Assert.Equal("The way out is still closed", Text("TopText"));
        foreach (var stone in new[] { "M1StoneBlue", "M1StoneGreen", "M1StoneRed" }) Send("Mission1(Clone)", "Btn_GetItem", stone);
        Send("Mission1(Clone)", "Btn_Next");
        Assert.Equal("The stones are not in place yet", Text("TopText"));

        Send("Mission1(Clone)", "Btn_Operation", "OpenM1Door");
        // Opening the door before the stones are placed leaves the next-mission cursor hidden.
        Assert.False(mission.m_NextMissionCursor.gameObject.activeSelf);
        Send("Mission1(Clone)", "Btn_Operation", "SetM1AllStones");
        Send("Mission1(Clone)", "Btn_Operation", "OpenM1Door");
        Assert.True(mission.m_NextMissionCursor.gameObject.activeSelf);
        Send("Mission1(Clone)", "Btn_Next");
        Assert.True(Active("Mission2(Clone)"));
        Assert.False(Active("Mission1(Clone)"));
        // Leaving the mission saves both Mission1Finish and Mission1.
        Assert.True(GameDataManager.GetSetttingData("Mission1Finish", false));
        Assert.True(GameDataManager.GetSetttingData("Mission1", false));
    }

    [Fact]
    public void AZoneClickedWithTheWrongItemOrNoneChangesNothing()
    {
        Launch();
        EnterMission(0, "M1DoorHand", "M1Knife");
        // Nothing is selected for the first try and the knife for the second; neither fits
        // SetM1DoorHand.
        Send("Mission1(Clone)", "Btn_Operation", "SetM1DoorHand");
        Select("M1Knife");
        Send("Mission1(Clone)", "Btn_Operation", "SetM1DoorHand");
        Assert.False(GameDataManager.GetOpreationData("SetM1DoorHand"));
        Assert.False(((Mission1)MissionManager.Instance.m_MissionNow).m_SetDoorHandImage.gameObject.activeSelf);
        // The door hand stays in the bag and the knife stays selected.
        Assert.True(Active("M1DoorHand") && Bag.IsSelect("M1Knife"));
    }

    [Fact]
    public void TheMouseHoleKeyShowsOnReopeningBeforeTheMouseRunsOut()
    {
        Launch();
        EnterMission(0, "M1MouseTrap");
        Send("Mission1(Clone)", "Btn_OpenPop", "Pop1MouseHole");
        Select("M1MouseTrap");
        Send("Pop1MouseHole", "Btn_SetMouseTrip");
        // Dismisses the chat that follows setting the trap; the pop is then closed before the
        // mouse comes out.
        Click("Window_Chat");
        Send("Pop1MouseHole", "Btn_Close");
        Send("Mission1(Clone)", "Btn_OpenPop", "Pop1MouseHole");
        // On reopening, the key shows at once, the brick is gone and the key takes clicks.
        Assert.True(Active("Pop1MouseHole/Key") && !Active("Pop1MouseHole/Brick"));
        Assert.True(Find("Pop1MouseHole/Key").GetComponent<Image>().raycastTarget);
    }

    [Fact]
    public void BedAndMouseHolePopsUseTheirItemsAndTheBackdropFollowsTheTopPop()
    {
        Launch();
        EnterMission(0, "M1Broom", "M1MouseTrap");
        Send("Mission1(Clone)", "Btn_OpenPop", "Pop1BedDown");
        // The bed close-up sets the backdrop to 600 × 400.
        Assert.Equal(new Vector2(600, 400), PopsBg);
        Send("Pop1BedDown", "Btn_SetBroom");
        // Without the broom selected, the button only shows a hint.
        Assert.Equal("Something could be set under the bed", Text("TopText"));
        Select("M1Broom");
        Send("Pop1BedDown", "Btn_SetBroom");
        Assert.False(Active("M1Broom"));
        Assert.True(GameDataManager.GetOpreationData("SetM1Broom"));
        Seconds(0.6f);
        // 0.6 s lets the broom slide to y = -45.
        Assert.Equal(-45f, Pos("Pop1BedDown/Broom").y);

        Send("Mission1(Clone)", "Btn_OpenPop", "Pop1MouseHole");
        // The mouse hole opens above the bed and resizes the backdrop to 400 × 300.
        Assert.Equal(new Vector2(400, 300), PopsBg);
        Send("Pop1MouseHole", "Btn_SetMouseTrip");
        Assert.Equal("The mouse hole needs a trap", Text("TopText"));
        Select("M1MouseTrap");
        Send("Pop1MouseHole", "Btn_SetMouseTrip");
        Assert.True(GameDataManager.GetOpreationData("SetM1MouseTrap"));
        Assert.Equal("The trap is set. Now wait for the mouse.", Text("Window_Chat/Content"));
        Click("Window_Chat");
        // Dismissing the trap chat saves WatchChat21; the key is not out yet.
        Assert.True(GameDataManager.GetOpreationData("WatchChat21"));
        Assert.False(Active("Pop1MouseHole/Key"));
        Seconds(5);
        // Five seconds later the key appears and takes clicks.
        Assert.True(Active("Pop1MouseHole/Key") && Find("Pop1MouseHole/Key").GetComponent<Image>().raycastTarget);
        Send("Pop1MouseHole", "Btn_GetKey");
        Assert.True(Active("M1Key"));
        Assert.True(GameDataManager.GetOpreationData("GetM1Key"));

        Send("Pop1MouseHole", "Btn_Close");
        // Closing the top pop restores the bed's size, and closing the last one hides the
        // backdrop.
        Assert.Equal(new Vector2(600, 400), PopsBg);
        Send("Pop1BedDown", "Btn_Close");
        Assert.False(Active("PopsBg"));
    }

    [Fact]
    public void WallLinesAnimateWhileOpenAndTheDrawerLockOpensOnItsCode()
    {
        Launch();
        EnterMission(0);
        Send("Mission1(Clone)", "Btn_OpenPop", "Pop1InserctWall");
        Seconds(0.5f);
        // While the wall close-up is open, Line1 moves right of 0 within 0.5 s.
        Assert.True(Pos("Pop1InserctWall/Line1").x > 0);
        Send("Pop1InserctWall", "Btn_Close");
        // The pop is inactive now, so GameObject.Find cannot reach it; the path is walked from
        // UIRoot with transform.Find instead.
        var paused = GameObject.Find("UIRoot(Clone)").transform.Find("PopPanel/Pop1InserctWall/Line1").GetComponent<RectTransform>();
        Vector2 at = paused.anchoredPosition;
        Seconds(1);
        // A second later the line has not moved, so its animation stops while the pop is closed.
        Assert.Equal(at, paused.anchoredPosition);

        Send("Mission1(Clone)", "Btn_OpenPop", "Pop1DrawLock");
        Send("Pop1DrawLock", "Btn_Close");
        // The first close of the drawer lock before it is opened shows a chat and then Guide4.
        Assert.Equal("The drawer has a code lock.", Text("Window_Chat/Content"));
        Click("Window_Chat");
        Assert.True(Active("Guide4"));
        Click("Guide4");

        Send("Mission1(Clone)", "Btn_OpenPop", "Pop1DrawLock");
        int[] code = { 2, 4, 3, 1 };
        for (int i = 0; i < 4; i++)
            for (int n = 0; n < code[i]; n++) Send("Pop1DrawLock", "Btn_Digit", i);
        Assert.True(GameDataManager.GetOpreationData("OpenM1DrawLock"));
        Assert.Equal("Num3", Find("Pop1DrawLock/Digit2").GetComponent<Image>().sprite.name);
        Seconds(0.6f);
        // After 0.6 s the drawer has slid to y = -134.
        Assert.Equal(-134f, Pos("Pop1DrawLock/Drawer").y);
        Send("Pop1DrawLock", "Btn_Close");
        // Once the lock is open, closing it shows no chat.
        Assert.False(Active("Window_Chat"));
    }

    [Fact]
    public void Mission2PlaysItsAnimationUntilChat4AndRunsItsOperations()
    {
        Launch();
        GameDataManager.SaveSetting("Mission1", "1");
        // Saving "Mission1" as "1" lets the start window step forward one mission.
        Send("Window_Start", "Btn_MissionNext", 1);
        Send("Window_Start", "Btn_MissionClick");
        Assert.True(Active("Mission2(Clone)") && Active("Window_Anim/Anim1(Clone)"));
        // The opening animation hides the common window until it ends.
        Assert.False(Active("Window_Common"));
        Seconds(3.2f);
        Assert.Equal("The bird looks hungry.", Text("Window_Chat/Content"));
        Click("Window_Chat");
        Click("Window_Chat");
        // The two chat clicks end the opening, save WatchChat4 and clear the animation window.
        Assert.True(GameDataManager.GetOpreationData("WatchChat4"));
        Assert.False(Active("Window_Anim"));
        Assert.True(Active("Window_Common"));
        Assert.Equal(0, Window<Window_Anim>(WindowName.Window_Anim).transform.childCount);

        foreach (var item in new[] { "M2Button", "M2Knife", "M2Lollipop", "M2BirdFood" }) Send("Mission2(Clone)", "Btn_GetItem", item);
        float biscuit = Pos("Biscuit0").x;
        Select("M2Button");
        Send("Mission2(Clone)", "Btn_Operation", "SetM2Button");
        Assert.False(Active("M2Button"));
        Seconds(1.5f);
        // Setting the button moves Biscuit0 to the right within 1.5 s.
        Assert.True(Pos("Biscuit0").x > biscuit);
        Send("Mission2(Clone)", "Btn_Operation", "OpenM2WindMill");
        Seconds(1);
        // After 1 s the windmill has turned past -60° on z.
        Assert.True(Find("WindMill").transform.localEulerAngles.z < -60);
        Select("M2Knife");
        Send("Mission2(Clone)", "Btn_Operation", "CutM2Rope");
        Assert.True(Active("Knife"));
        Seconds(1.2f);
        Assert.False(Active("Knife"));
        Send("Mission2(Clone)", "Btn_Operation", "DropM2Bucket");
        // Dropping the bucket turns off the trigger's raycastTarget at once.
        Assert.False(Find("DropTrigger").GetComponent<Image>().raycastTarget);
        Seconds(1);
        // The bucket height is 250 after 1 s and 150 after 2.1 s, compared to whole units.
        Assert.Equal(250f, Find("Bucket").GetComponent<RectTransform>().sizeDelta.y, 0);
        Seconds(1.1f);
        Assert.Equal(150f, Find("Bucket").GetComponent<RectTransform>().sizeDelta.y, 0);
        Select("M2Lollipop");
        Send("Mission2(Clone)", "Btn_Operation", "SetM2Lollipop");
        // The lollipop empties the lower rope's fill; the bird food refills it to 1 within 2.1 s
        // and moves the bird to (157, 21.5).
        Assert.Equal(0, Find("RopeDown").GetComponent<Image>().fillAmount);
        Select("M2BirdFood");
        Send("Mission2(Clone)", "Btn_Operation", "SetM2BirdFood");
        Assert.Equal(new string[0], GameDataManager.m_BagData);
        Seconds(2.1f);
        Assert.Equal(1, Find("RopeDown").GetComponent<Image>().fillAmount);
        Assert.Equal(new Vector2(157, 21.5f), Pos("Bird"));
        Send("Mission2(Clone)", "Btn_Next");
        Assert.True(Active("Mission3(Clone)"));
        Assert.True(GameDataManager.GetSetttingData("Mission2Finish", false));

        Relaunch();
        Send("Window_Start", "Btn_MissionNext", 1);
        Send("Window_Start", "Btn_MissionClick");
        // WatchChat4 was saved, so the animation is not shown again after the relaunch.
        Assert.False(Active("Window_Anim"));
    }

    [Fact]
    public void BagSelectsUsesDeletesAndOpensCloseUps()
    {
        Launch();
        EnterMission(0, "M1Key", "M1Broom");
        Click("M1Key");
        // One click selects and marks the item; a second click opens its close-up.
        Assert.True(Bag.IsSelect("M1Key") && Active("M1Key/Select"));
        Click("M1Key");
        Assert.Equal("M1KeyBig", Find("BagPop(Clone)/Big").GetComponent<Image>().sprite.name);
        Send("BagPop(Clone)", "Btn_Close");
        Send("Mission1(Clone)", "Btn_OpenPop", "Pop1BedDown");
        // ClearAll closes the open bed pop, so the close-up opened next is the only pop and
        // closing it hides the backdrop.
        MissionManager.Instance.ClearAll();
        Frames(1);
        Click("M1Key");
        Send("BagPop(Clone)", "Btn_Close");
        Assert.False(Active("PopsBg"));
        // UseItem(false) deselects but keeps the item; UseItem(true) on the selected broom removes
        // it.
        Bag.UseItem(false);
        Assert.False(Bag.IsSelect("M1Key"));
        Frames(1);
        Assert.True(Active("M1Key"));
        Click("M1Broom");
        Bag.UseItem(true);
        Frames(1);
        Assert.False(Active("M1Broom"));
        Bag.DeleteItem("M1Key");
        // GetItem shows the new item's sprite on Window_Bag/GetItem and saves it, leaving M1Rag as
        // the only bag item.
        Bag.GetItem(GameDataManager.GetItemInfo("M1Rag"), true, true);
        Frames(1);
        Assert.Equal("M1Rag", Find("Window_Bag/GetItem").GetComponent<Image>().sprite.name);
        Assert.Equal(new[] { "M1Rag" }, GameDataManager.m_BagData);
        MissionManager.Instance.DestroyBagPop("BagPop");
        Frames(1);
        // DestroyBagPop takes the name without "(Clone)"; transform.Find also sees inactive
        // objects, so null means the pop is gone.
        Assert.Null(GameObject.Find("UIRoot(Clone)").transform.Find("PopPanel/BagPop(Clone)"));
    }

    [Fact]
    public void GoToSwitchesMissionWithItsBagAndBackToStartReturns()
    {
        Launch();
        EnterMission(0, "M1Broom");
        // GoTo(1) loads Mission 2 with its own bag, hides Mission 1's broom, and updates
        // LastMission and the start window's mission name.
        GameManager.Instance.GoTo(1);
        Frames(1);
        Assert.True(Active("Mission2(Clone)"));
        Assert.False(Active("M1Broom"));
        Assert.Equal(1, GameDataManager.LastMission);
        Assert.Equal("Chapter 2: The garden", Window<Window_Start>(WindowName.Window_Start).m_MissionName.text);
        // With false, the switch back leaves LastMission at 1.
        GameManager.Instance.GoTo(0, false);
        Frames(1);
        Assert.True(Active("M1Broom"));
        Assert.Equal(1, GameDataManager.LastMission);
        GameManager.Instance.BackToStart();
        Assert.True(Active("Window_Start"));
        // BackToStart hides the bag, the common window and the mission.
        Assert.False(Active("Window_Bag") || Active("Window_Common") || Active("Mission1(Clone)"));
    }

    [Fact]
    public void PanelsStackWithTheirFadeToBlack()
    {
        Launch();
        EnterMission(0);
        // Takes the first panel under the mission, inactive ones included.
        var panel = MissionManager.Instance.m_MissionNow.GetComponentsInChildren<PanelBase>(true)[0];
        panel.Btn_Open();
        // Opening fades to black first; the panel turns on after 0.4 s, and the black is gone 0.4
        // s later.
        Assert.True(Active("Black"));
        Assert.False(panel.gameObject.activeSelf);
        Seconds(0.4f);
        Assert.True(panel.gameObject.activeSelf);
        Seconds(0.4f);
        Assert.False(Active("Black"));
        panel.Btn_Close();
        Seconds(0.4f);
        // Closing takes the same 0.4 s before the panel is off.
        Assert.False(panel.gameObject.activeSelf);
        Seconds(0.4f);
        MissionManager.Instance.OpenPanel(panel);
        Seconds(0.8f);
        MissionManager.Instance.CloseAllPanel();
        // CloseAllPanel turns the panel off at once, without waiting for a fade.
        Assert.False(panel.gameObject.activeSelf);
    }
}
