/*
 * Fills the red pack, prize wheel, tap game and level-won windows that BuildGame already made, and
 * creates the new-player red pack window and the bubble pair under the canvas. AddRedPackWindows
 * runs after BuildGame has set the menu and gameEvent window fields, and it hands the wheel and
 * tap game to BuildTurnTable and BuildClickReward. Each window gets its component first, and the
 * component's fields then point at children made under that window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The red pack windows, the prize wheel, the welfare tap game, the level won window, the floating
/// bubble and its counter, and the new-player red pack, as the game scene holds them.
/// </summary>
public static partial class GameScene
{
    /// <summary>
    /// Needs menu.redPackCashWindow, turnTableWindow, ClickRewardWindow and gameEvent.MenuComplete
    /// to be set already, since each one is dereferenced at once.
    /// </summary>
    static partial void AddRedPackWindows(Transform canvas, MenuManager menu, GameEvent gameEvent)
    {
        GetRedPackCash redPack = menu.redPackCashWindow.AddComponent<GetRedPackCash>();
        Transform t = redPack.transform;
        redPack.lbDoubleCash = Kit.Text("lbDoubleCash", t);
        redPack.btnClose = Kit.Go("btnClose", t);
        redPack.basicTips = Kit.Go("basicTips", t);
        // HandTips is the only child of this window made with false.
        redPack.HandTips = Kit.Go("HandTips", t, false);

        BuildTurnTable(menu.turnTableWindow);
        BuildClickReward(menu.ClickRewardWindow);

        GameWinWindow win = gameEvent.MenuComplete.AddComponent<GameWinWindow>();
        t = win.transform;
        // The array length matches the loop, so index 0 holds Star1 and index 2 holds Star3.
        win.stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            win.stars[i] = Kit.Go("Star" + (i + 1), t);
        }
        win.lbCash = Kit.Text("lbCash", t);
        win.lbDoubleCash = Kit.Text("lbDoubleCash", t);
        win.btnClose = Kit.Go("btnClose", t);

        // This is the one window in this method that the menu did not make beforehand, so the
        // object Kit.Window returns is stored into menu.newPlayer_RedPackWindow here.
        menu.newPlayer_RedPackWindow = Kit.Window<newPlayer_RedPackWindow>("newPlayer_RedPackWindow", canvas, w =>
        {
            w.lbCash = Kit.Text("lbCash", w.transform);
            w.lbDoubleCash = Kit.Text("lbDoubleCash", w.transform);
            w.btnClose = Kit.Go("btnClose", w.transform);
            w.HandTips = Kit.Go("HandTips", w.transform, false);
        }).gameObject;

        // The floating bubble and the bubble counter are on screen from the start.
        PopoRedPack popo = Kit.Window<PopoRedPack>("PopoRedPack", canvas, p =>
        {
            // The two markers sit 400 units left and right of the bubble's own origin.
            Kit.Go("position1", p.transform).transform.localPosition = new Vector3(-400, 0, 0);
            Kit.Go("position2", p.transform).transform.localPosition = new Vector3(400, 0, 0);
            p.btnPopo = Kit.Image("btnPopo", p.transform).gameObject;
        });
        PopoReward reward = Kit.Window<PopoReward>("PopoReward", canvas, r =>
        {
            r.lbPopoReward = Kit.Text("lbPopoReward", r.transform);
            r.ImgPopoReward = Kit.Image("ImgPopoReward", r.transform).transform;
            r.PopoAni = r.gameObject.AddComponent<Animator>();
        });
        // These two are activated explicitly, while the other windows keep the state BuildGame
        // gave them.
        popo.gameObject.SetActive(true);
        reward.gameObject.SetActive(true);
    }

    /// <summary>The prize wheel: eight sectors, the ticket label, the double hint, the bar and three milestone boxes.</summary>
    static void BuildTurnTable(GameObject window)
    {
        turnTableWindow w = window.AddComponent<turnTableWindow>();
        Transform t = window.transform;
        w.turnTable = Kit.Go("turnTable", t).transform;
        w.lbQuanNum = Kit.Text("lbQuanNum", t);
        w.doubleTips = Kit.Go("doubleTips", t, false);
        w.barProgress = Kit.Image("barProgress", t);
        // Box i is paired with entry i of spins and cash. For example, OtherBox2 gets id 2,
        // ProcessNum 5 and RewardNum 1. The loop runs on spins.Length, so a longer spins array
        // without a matching cash entry would index past the end of cash.
        int[] spins = { 2, 5, 10 };
        float[] cash = { 0.5f, 1f, 2f };
        w.fillAmountNums = new List<float> { 0.2f, 0.5f, 1f };
        for (int i = 0; i < spins.Length; i++)
        {
            // Box ids and child names are 1-based, while the list and array indices are 0-based.
            Turntable_OtherBox box = Kit.Child<Turntable_OtherBox>("OtherBox" + (i + 1), t);
            box.id = i + 1;
            box.ProcessNum = spins[i];
            box.RewardNum = cash[i];
            box.lbRewardNum = Kit.Text("lbRewardNum", box.transform);
            box.lbProcessNum = Kit.Text("lbProcessNum", box.transform);
            box.BGLight = Kit.Go("BGLight", box.transform, false);
            box.BGRedPoint = Kit.Go("BGRedPoint", box.transform, false);
            box.ImgPass = Kit.Go("ImgPass", box.transform, false);
            w.otherBoxes.Add(box);
        }
    }

    /// <summary>The welfare tap game; its strike tips come from the prefab Prefabs/strikeTips.</summary>
    static void BuildClickReward(GameObject window)
    {
        ClickRewardWindow w = window.AddComponent<ClickRewardWindow>();
        Transform t = window.transform;
        w.maskBG = Kit.Go("maskBG", t, false);
        w.handTips = Kit.Go("handTips", t, false);
        w.inputTips = Kit.Go("inputTips", t, false);
        w.btnStartTips = Kit.Go("btnStartTips", t);
        w.btnInputTips = Kit.Go("btnInputTips", t, false);
        w.WaitTimeStart = Kit.Go("WaitTimeStart", t, false);
        w.lbWaitTime = Kit.Text("lbWaitTime", t);
        w.lbPlayTime = Kit.Text("lbPlayTime", t);
        w.Imgprogress = Kit.Image("Imgprogress", t);
        // The strike tips prefab gets its component here, but the window keeps no reference to it.
        Engine.NewPrefab("Prefabs/strikeTips").AddComponent<strikeTipsAni>();
    }
}
