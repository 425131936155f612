/*
 * Builds the work system as a root canvas of its own, managed by CanvasWorkingMgr, with six
 * windows whose components are filled in Kit.Window callbacks and stored on the manager.
 * BuildWorkItem and BuildMissonItem fill both the registered row prefabs and the single row placed
 * in each list's Item_Contect, so the in-scene row and the prefab carry the same fields. The root
 * stays inactive until every window is filled. The method reads no field of the menu.
 */
using DragonBones;
using UnityEngine;

/// <summary>
/// The wallet work system: its own canvas with CanvasWorkingMgr and the windows it opens (main,
/// work list, missions, get money, level-up animation and level-up), and the list row prefabs.
/// </summary>
public static partial class GameScene
{
    /// <summary>
    /// The row prefabs are filled before the canvas, so they are ready before any window under it
    /// exists.
    /// </summary>
    static partial void AddWorkCanvas(MenuManager menu)
    {
        // The same builder runs again below on the WorkItem row inside the work list, so a change
        // to a row's fields reaches both.
        BuildWorkItem(Engine.NewPrefab("WorkSys/Item/WorkItem"));
        BuildMissonItem(Engine.NewPrefab("WorkSys/Item/MissonItem"));

        // Created with false and activated only at the end of the method.
        GameObject root = Kit.Go("CanvasWorking", null, false);
        CanvasWorkingMgr mgr = root.AddComponent<CanvasWorkingMgr>();
        Transform canvas = root.transform;

        mgr.MainWindow = Kit.Window<wk_MainWindow>("MainWindow", canvas, w =>
        {
            Transform t = w.transform;
            w.lbLevel = Kit.Text("lbLevel", t);
            w.lbExp = Kit.Text("lbExp", t);
            w.lbExp1 = Kit.Text("lbExp1", t);
            w.lbExp2 = Kit.Text("lbExp2", t);
            w.lbPressTop = Kit.Image("lbPressTop", t);
            // The free time labels and the red dot are children of btnFree, but the button itself
            // is not stored.
            GameObject btnFree = Kit.Go("btnFree", t);
            w.lbFreeTime = Kit.Text("lbFreeTime", btnFree.transform);
            w.lbFree_WaitTime = Kit.Text("lbFree_WaitTime", btnFree.transform);
            w.Free_RedPoint = Kit.Go("Free_RedPoint", btnFree.transform, false);
            GameObject btnVideo = Kit.Go("btnVideo", t);
            w.lbVideoTime = Kit.Text("lbVideoTime", btnVideo.transform);
            // btnWorking and btnMisson are created inline only as parents for their red dots,
            // which are made with false.
            w.Work_RedPoint = Kit.Go("Work_RedPoint", Kit.Go("btnWorking", t).transform, false);
            w.Misson_RedPoint = Kit.Go("Misson_RedPoint", Kit.Go("btnMisson", t).transform, false);
            // btnTixian is created but not assigned to any field.
            Kit.Go("btnTixian", t);
        }).gameObject;

        mgr.WorkingWindow = Kit.Window<wk_WorkingWindow>("WorkingWindow", canvas, w =>
        {
            w.Item_Contect = Kit.Go("Item_Contect", w.transform).transform;
            BuildWorkItem(Kit.Go("WorkItem", w.Item_Contect));
        }).gameObject;

        mgr.missonWindow = Kit.Window<wk_MissonWindow>("MissonWindow", canvas, w =>
        {
            w.Item_Contect = Kit.Go("Item_Contect", w.transform).transform;
            BuildMissonItem(Kit.Go("MissonItem", w.Item_Contect));
        }).gameObject;

        mgr.getMoneyWindow = Kit.Window<wk_GetMoneyWindow>("GetMoneyWindow", canvas, w =>
        {
            Transform t = w.transform;
            // The two amount labels sit inside btnBasic and btnDouble, and neither button is
            // stored.
            w.lbGetWallet = Kit.Text("lbGetWallet", Kit.Go("btnBasic", t).transform);
            w.lbGetDoubleWallet = Kit.Text("lbGetDoubleWallet", Kit.Go("btnDouble", t).transform);
            // Only btnClose is made with false in this window.
            w.btnClose = Kit.Go("btnClose", t, false);
        }).gameObject;

        mgr.levelUPAni = Kit.Window<WK_levelUPAni>("levelUPAni", canvas, w =>
        {
            Transform t = w.transform;
            w.BGlight = Kit.Go("BGlight", t).transform;
            w.lbLevel = Kit.Text("lbLevel", t);
            w.lbExp = Kit.Text("lbExp", t);
            w.lbExp1 = Kit.Text("lbExp1", t);
            w.lbExp2 = Kit.Text("lbExp2", t);
            w.lbPressTop = Kit.Image("lbPressTop", t);
            // The armature is taken from a child through Kit.Child, as the sign-in window takes
            // its own.
            w.dragonBones = Kit.Child<UnityArmatureComponent>("dragonBones", t);
        }).gameObject;

        mgr.levelUPWindow = Kit.Window<wk_levelUPWindow>("levelUPWindow", canvas, w =>
        {
            Transform t = w.transform;
            w.lbOldLevel = Kit.Text("lbOldLevel", t);
            w.lbNewLevel = Kit.Text("lbNewLevel", t);
            w.nowLevelTips = Kit.Go("nowLevelTips", t);
            // Each tip label is a child of its tips object, so it shows and hides with that
            // object.
            w.lbNowLevel_TixianTips = Kit.Text("lbNowLevel_TixianTips", w.nowLevelTips.transform);
            w.nextLevelTips = Kit.Go("nextLevelTips", t);
            w.lbDelLevelTips = Kit.Text("lbDelLevelTips", w.nextLevelTips.transform);
            w.lbNextLevel_TixianTips = Kit.Text("lbNextLevel_TixianTips", w.nextLevelTips.transform);
            // btnOk is created but kept in no field.
            Kit.Go("btnOk", t);
        }).gameObject;

        root.SetActive(true);
    }

    /// <summary>One row of the work list: the job, its pay, its icon, and play / doing (countdown) / get.</summary>
    static void BuildWorkItem(GameObject row)
    {
        Transform t = row.transform;
        wk_WorkItem item = row.AddComponent<wk_WorkItem>();
        item.icon = Kit.Image("icon", t);
        item.lbTips = Kit.Text("lbTips", t);
        item.lbWalletNum = Kit.Text("lbWalletNum", t);
        item.btnPlay = Kit.Go("btnPlay", t);
        // btnDoing and btnGet are made with false, while btnPlay is not. lbTimeNum is a child of
        // btnDoing, so the countdown is visible only while btnDoing is.
        item.btnDoing = Kit.Go("btnDoing", t, false);
        item.lbTimeNum = Kit.Text("lbTimeNum", item.btnDoing.transform);
        item.btnGet = Kit.Go("btnGet", t, false);
    }

    /// <summary>One row of the mission list: the mission, its pay, and doing (progress) / get / passed.</summary>
    static void BuildMissonItem(GameObject row)
    {
        Transform t = row.transform;
        wk_missonItem item = row.AddComponent<wk_missonItem>();
        item.LbTips = Kit.Text("LbTips", t);
        item.lbWalletNum = Kit.Text("lbWalletNum", t);
        // Unlike the work row, btnDoing here is not made with false, while btnGet and btnPass are.
        item.btnDoing = Kit.Go("btnDoing", t);
        item.lbDoingText = Kit.Text("lbDoingText", item.btnDoing.transform);
        item.btnGet = Kit.Go("btnGet", t, false);
        item.btnPass = Kit.Go("btnPass", t, false);
    }
}
