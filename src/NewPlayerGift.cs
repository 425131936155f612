/*
 * Drives a day-by-day task panel. Start finds today's day index, loads every task from
 * Sy_JsonData, wires each day button to switchDayMissonData and fills the list for that day. The
 * shared day field is the zero-based selection. switchDay_misson keeps the tasks whose day equals
 * day + 1 and shows them by reusing or creating UIMissonItem children. Days past the one reached
 * are refused, and each frame a three-band progress bar is redrawn from getMissonSpeed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewPlayerGift : MonoBehaviour
{
    public Text lbProgress;

    public Image missonProgress;

    //点击某天
    public int day = 1;
    public Transform dayLine;
    public List<btnDay> btnDayList;

    //任务(存储不同天数的任务详情，missonDay=1)
    public Transform MissonView_Contect;
    /// <summary>
    /// Holds the tasks for all days. It is filled in Start and filtered per day by
    /// switchDay_misson.
    /// </summary>
    List<missonData> myMissonData = new List<missonData>();

    public Button btnClose;

    public GameObject _missonItem;

    // Start is called before the first frame update
    void Start()
    {
        // getMissonDay counts the days played from 1; day is today's zero-based index, clamped to
        // the last day button so the index never runs past btnDayList.
        day = braleTecData.getMissonDay() - 1;
        if (day > btnDayList.Count-1)
        {
            day = btnDayList.Count - 1;
        }
        myMissonData = Sy_JsonData.GetMissonDataList();
        for (int i = 0; i < btnDayList.Count; i++)
        {
            btnDayList[i].init(i, switchDayMissonData);
            btnDayList[i].setButtton(day);
        }
        resetDayLinePos(day);
        switchDay_misson();
    }

    private void OnEnable()
    {
        // On the first enable this runs before Start, while myMissonData is still empty, so it
        // only hides existing items. Start then fills the list.
        switchDay_misson();
    }

    // Update is called once per frame
    void Update()
    {
        SetMissonProgress();
    }

    /// <summary>
    /// Maps speed onto a bar with breakpoints at 0.38 (Pass1) and 0.94 (Pass2). For example, with
    /// Pass1 = 10 and Pass2 = 30, speed 20 falls in the middle band and gives 10 / 20 * 0.56 + 0.38
    /// = 0.66.
    /// </summary>
    void SetMissonProgress()
    {
        int speed = braleTecData.getMissonSpeed();
        lbProgress.text = "提现进度：" + speed;
        if (speed <= braleTecCommonData.missonProgress_Pass1)
        {
            // Up to Pass1 the bar runs linearly from 0 to 0.38, and speed equal to Pass1 gives
            // exactly 0.38.
            missonProgress.fillAmount = (float)speed / (float)braleTecCommonData.missonProgress_Pass1 * 0.38f;
        }
        else if (speed >= braleTecCommonData.missonProgress_Pass2)
        {
            // At Pass2 this gives 0.94, and it keeps growing past 0.94 as speed rises beyond
            // Pass2.
            missonProgress.fillAmount = (float)speed / (float)braleTecCommonData.missonProgress_Pass2 * 0.94f;
        }
        else
        {
            // The middle band starts at missonProgress_Pass1.
            int speedInBand = speed - braleTecCommonData.missonProgress_Pass1;
            missonProgress.fillAmount = (float)speedInBand / (float)(braleTecCommonData.missonProgress_Pass2 - braleTecCommonData.missonProgress_Pass1) * 0.56f + 0.38f;
        }
    }

    /// <summary>
    /// Steps one day left or right, limited to 0..6. The day line moves even when the new day has
    /// not been reached yet, but the selection, buttons and list change only for a reached day.
    /// </summary>
    public void switchDayMissonData_LR(bool isLeft)
    {
        int switchDay = day;
        if (isLeft)
        {
            if (switchDay > 0)
            {
                switchDay--;
            }
        }
        else
        {
            if (switchDay < 6)
            {
                switchDay++;
            }
        }
        resetDayLinePos(switchDay);
        if (switchDay > braleTecData.getMissonDay() - 1)
        {
            return;
        }
        day = switchDay;
        for (int i = 0; i < btnDayList.Count; i++)
        {
            btnDayList[i].setButtton(day);
        }
        switchDay_misson();
    }

    /// <summary>
    /// Handed to every day button in Start, so it receives that button's index.
    /// </summary>
    void switchDayMissonData(int dayID)
    {
        if (dayID > braleTecData.getMissonDay() - 1)
        {
            MenuManager.Instance.ShowCommonNews("活动未开始");

            return;
        }
        // Only reached when the tapped day is today or earlier.
        day = dayID;
        for (int i = 0; i < btnDayList.Count; i++)
        {
            btnDayList[i].setButtton(day);
        }
        resetDayLinePos(day);
        switchDay_misson();
    }

    /// <summary>
    /// Slides the day strip 133 units left per day for days 0-2 and holds at -266 from day 3 on.
    /// For example, day 1 gives x = -133 and day 5 gives x = -266. Only x changes.
    /// </summary>
    void resetDayLinePos(int dayID)
    {
        if (dayID < 3)
        {
            Vector2 pos = dayLine.GetComponent<RectTransform>().anchoredPosition;
            pos.x = 0 - 133 * (dayID);
            dayLine.GetComponent<RectTransform>().anchoredPosition = pos;
        }
        else
        {
            Vector2 pos = dayLine.GetComponent<RectTransform>().anchoredPosition;
            pos.x = 0 - 133 * 2;
            dayLine.GetComponent<RectTransform>().anchoredPosition = pos;
        }
    }

    /// <summary>
    /// Shows the chosen day's tasks with pooled views. The first existing children are
    /// reinitialised and shown, extra tasks get a new MissonItem prefab loaded from Resources, and
    /// children beyond the task count are hidden.
    /// </summary>
    public void switchDay_misson()
    {
        // Counted before any instantiation, so new items are not treated as existing ones and the
        // hiding loop touches only pre-existing children.
        int itemCount = MissonView_Contect.childCount;
        List<missonData> dayMissonData = new List<missonData>();
        for (int i = 0; i < myMissonData.Count; i++)
        {
            // Task day numbers are one-based, so day index 0 matches tasks with day 1.
            if ((day + 1) == myMissonData[i].day)
            {
                dayMissonData.Add(myMissonData[i]);
            }
        }
        for (int i = 0; i < dayMissonData.Count; i++)
        {
            if (i < itemCount)
            {
                MissonView_Contect.GetChild(i).GetComponent<UIMissonItem>().InitMissonItem(day, dayMissonData[i]);
                MissonView_Contect.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/MissonItem"), Vector3.zero, Quaternion.identity) as GameObject;
                obj.transform.SetParent(MissonView_Contect);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.GetComponent<UIMissonItem>().InitMissonItem(day, dayMissonData[i]);
            }
        }
        //未显示部分，关闭显示
        for (int i = dayMissonData.Count; i < itemCount; i++)
        {
            MissonView_Contect.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void GotoTixian()
    {
        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("haoli_tixian_click", "1");
        }
        MenuManager.Instance.WalletWindow.SetActive(true);
    }
}
