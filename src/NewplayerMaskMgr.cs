/*
 * Scene-wide access point for guidance masks: a target is chosen by index from targetList and
 * shown with b_Mask, and closeMask hides all three masks.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewplayerMaskMgr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake.
    /// </summary>
    public static NewplayerMaskMgr _Ins;
    public CircleGuidanceController c_Mask;
    public RectGuidanceController r_Mask;
    public BasicCircleGuidanceController b_Mask;
    public List<RectTransform> targetList = new List<RectTransform>();

    void Awake()
    {
        _Ins = this;
        // Hides every mask at startup.
        closeMask();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void showRectMask(int id, bool isPauseGame = false, float timer = 0.3f)
    {
        // An id past the end of the list or a null entry closes the masks instead.
        if (id >= targetList.Count || targetList[id] == null)
        {
            closeMask();
            return;
        }

        b_Mask.gameObject.SetActive(true);
        b_Mask.SetTarget(targetList[id], isPauseGame, timer);
    }

    /// <summary>
    /// Same body as showRectMask; both drive b_Mask.
    /// </summary>
    public void showCircleMask(int id, bool isPauseGame = false, float timer = 0.3f)
    {
        if (id >= targetList.Count || targetList[id] == null)
        {
            closeMask();
            return;
        }

        b_Mask.gameObject.SetActive(true);
        b_Mask.SetTarget(targetList[id], isPauseGame, timer);
    }

    public void closeMask()
    {
        // In this class r_Mask and c_Mask are only ever hidden.
        r_Mask.gameObject.SetActive(false);
        c_Mask.gameObject.SetActive(false);
        b_Mask.gameObject.SetActive(false);
    }
}
