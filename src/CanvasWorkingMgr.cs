/*
 * Drives the wallet and work canvas. On start it decides whether the main window opens, hides the
 * other panels, and takes the time spent away since the stored exit timestamp off the shared
 * BraleTecWorkData timers. After that, each frame adds elapsed time to the online counter and
 * counts the two wait timers down, calling the matching BraleTecWorkData handler when a timer
 * reaches zero. The static _ins is assigned in Awake, so other scripts can reach it only after
 * this object has awoken. Pausing saves user data and stops the counting, resuming restarts it,
 * and quitting saves again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CanvasWorkingMgr : MonoBehaviour
{
    /// <summary>
    /// Gates both Update and countDown: it stays false until Start has applied the offline
    /// catch-up, and again while the app is paused, so no time accumulates in those periods.
    /// </summary>
    private bool isStartTime;
    public static CanvasWorkingMgr _ins;
    public GameObject MainWindow;
    public GameObject WorkingWindow;
    public GameObject missonWindow;
    public GameObject getMoneyWindow;
    public GameObject levelUPWindow;
    public GameObject levelUPAni;
    private void Awake()
    {
        _ins = this;
    }
    private void Start()
    {
        BraleTecWorkData.DataUpdate2();
        // The main window opens by itself only when the guide step is above 1, the flag is off,
        // and isShow is still false; every path leaves isShow true, so later Starts keep it
        // closed.
        if (braleTecData.getNewPlayerGuide() > 1&& !braleTecCommonData.isBraletec_WhiteBag)
        { 
            if (BraleTecWorkData.isShow)
            {
                MainWindow.SetActive(false);
            }
            else
            {
                MainWindow.SetActive(true);
                BraleTecWorkData.isShow = true;
            }
        }
        else
        {
            MainWindow.SetActive(false);
            BraleTecWorkData.isShow = true;
        }
        WorkingWindow.SetActive(false);
        missonWindow.SetActive(false);
        getMoneyWindow.SetActive(false);
        levelUPWindow.SetActive(false);
        levelUPAni.SetActive(false);

        // An empty DateOfExit means no stored exit time, so nothing is deducted; an exit 120
        // seconds ago gives secondsAway 120, applied to both timers.
        if (InitScriptName.InitScript.DateOfExit != "")
        {
            float secondsAway = (float)System.DateTime.Now.Subtract(System.DateTime.Parse(InitScriptName.InitScript.DateOfExit)).TotalSeconds;
            BraleTecWorkData.DelFreeAddTime_WaitTime(secondsAway);
            BraleTecWorkData.DelworkWaitTime(secondsAway);
        }

        isStartTime = true;
    }

    private void Update()
    {
        if (isStartTime)
        {
            float dTime = Time.deltaTime;
            BraleTecWorkData.OnlineTime += dTime;

            // AddWaitTime is ticked only while positive; on the frame it reaches or passes zero,
            // its handler receives the negated frame time.
            if (BraleTecWorkData.AddWaitTime > 0)
            {
                BraleTecWorkData.AddWaitTime -= dTime;
                if (BraleTecWorkData.AddWaitTime <= 0)
                {
                    BraleTecWorkData.DelFreeAddTime_WaitTime(-dTime);
                }
            }

            // This timer is ticked while it is zero or above, and its handler gets the negated
            // frame time once it drops to zero or below.
            if (BraleTecWorkData.workWaitTime >= 0)
            {
                BraleTecWorkData.workWaitTime -= dTime;
                if (BraleTecWorkData.workWaitTime <= 0)
                {
                    BraleTecWorkData.DelworkWaitTime(-dTime);
                }
            }
        }
    }

    /// <summary>
    /// Does the same bookkeeping as Update in fixed one-second steps each time the coroutine
    /// resumes, and ends once isStartTime is false.
    /// </summary>
    private IEnumerator countDown()
    {
        WaitForSeconds time = new WaitForSeconds(1);
        while (isStartTime)
        {
            float dTime = 1f;
            BraleTecWorkData.OnlineTime += dTime;

            if (BraleTecWorkData.AddWaitTime > 0)
            {
                BraleTecWorkData.AddWaitTime -= dTime;
                if (BraleTecWorkData.AddWaitTime <= 0)
                {
                    BraleTecWorkData.DelFreeAddTime_WaitTime(-dTime);
                }
            }

            if (BraleTecWorkData.workWaitTime > 0)
            {
                BraleTecWorkData.workWaitTime -= dTime;
                if (BraleTecWorkData.workWaitTime <= 0)
                {
                    BraleTecWorkData.DelworkWaitTime(-dTime);
                }
            }
            yield return time;
        }
    }

    public void ShowMainWindow()
    {
        // The analytics event is sent only when AsMgr.ins exists; the main window opens either
        // way.
        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("qianbao_click", "1");
        }
        MainWindow.SetActive(true);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Data is written before counting stops, so the saved timers match the moment of
        // backgrounding; time stays frozen until the app resumes.
        if (pauseStatus)
        {
            BraleTecWorkData.writeUserData();
            isStartTime = false;
        }
        else
        {
            isStartTime = true;
        }
    }

    void OnApplicationQuit()
    {
        BraleTecWorkData.writeUserData();
    }
}
