/*
 * Drives one row of the daily task list. InitMissonItem must run first: it stores the day and task
 * data, hides all six buttons, and works out progress for the task type, either from saved level
 * star records or from a daily counter. It then shows one action button, or, once the target is
 * met, a claim or claimed button. The to* methods are button handlers that read the stored
 * itemData. Of these, toVideo, toPass, toShare and toFisish refuse a task whose day is behind the
 * current task day. toReceive adds the task's activty to progress and records completion by day
 * and order.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMissonItem : MonoBehaviour
{
    /// <summary>
    /// Set only by InitMissonItem and read by every handler, so no handler works before that call.
    /// </summary>
    private missonData itemData;

    private int itemDayID;

    public Image icon;

    public Text lbTips;
    public Text lbprogress;

    public Image sbrPro;

    public Text lbSbr;

    public Button btnVideo;
    public Button btnFinish;
    public Button btnPass;
    public Button btnShare;
    
    public Button btnGetMisson;
    public Button btnStop;
    
    /// <summary>
    /// Every button is hidden first, so a reused row keeps nothing from its last task. An unknown
    /// type leaves progress at 0, no action button and the old icon.
    /// </summary>
    public void InitMissonItem(int day, missonData data)
    {
        itemDayID = day;
        itemData = data;
        
        lbTips.text = itemData.detail;
        lbprogress.text = "提现进度+" + itemData.activty;
        
        btnVideo.gameObject.SetActive(false);
        btnPass.gameObject.SetActive(false);
        btnShare.gameObject.SetActive(false);
        btnFinish.gameObject.SetActive(false);
        btnGetMisson.gameObject.SetActive(false);
        btnStop.gameObject.SetActive(false);

        int progress = 0;
        Button actionButton = null;
        
        switch (itemData.type)
        {
            case "tongguan":
            {
                // Walks up from level 1 while levels stay unlocked, so level ends at the last
                // unlocked one in the unbroken run.
                int level = 0;
                int levelCount = LevelsMap._instance.GetMapLevels().Count;
                for (int i = 1; i <= levelCount && !LevelsMap.IsLevelLocked(i); i++)
                {
                    level = i;
                }
                // The key pads the level to three digits, so level 7 reads Level.007.StarsCount. A
                // last unlocked level with no stars is not passed yet, so it is dropped: with
                // levels 1-5 unlocked and 0 stars on level 5, progress is 4.
                if (PlayerPrefs.GetInt(string.Format("Level.{0:000}.StarsCount", level), 0) == 0)
                {
                    level--;
                }
                
                progress = level;
                btnPass.gameObject.SetActive(true);
                actionButton = btnPass;
                icon.sprite = Resources.Load("png/missonItem/misson_tips2", typeof(Sprite)) as Sprite;
            }
                break;
            case "xingxing":
            {
                int starCount = 0;
                int levelCount = LevelsMap._instance.GetMapLevels().Count;
                // Sums saved stars over every map level; a level with no record adds 0.
                for (int j = 1; j <= levelCount; j++)
                {
                    starCount += PlayerPrefs.GetInt(string.Format("Level.{0:000}.StarsCount", j), 0);
                }

                progress = starCount;

                btnPass.gameObject.SetActive(true);
                actionButton = btnPass;
                icon.sprite = Resources.Load("png/missonItem/misson_tips1", typeof(Sprite)) as Sprite;
            }
                break;
            case "shipin":
            {
                // itemData.day counts from 1 and the daily counters are read with day - 1; each
                // counter type below uses the same pattern.
                progress = braleTecDayMissonData.GetDay_MissonData(itemData.day - 1, "shipin");
                btnVideo.gameObject.SetActive(true);
                actionButton = btnVideo;
                    icon.sprite = Resources.Load("png/missonItem/misson_tips4", typeof(Sprite)) as Sprite;
            }
                break;
            case "zuanpan":
            {
                progress = braleTecDayMissonData.GetDay_MissonData(itemData.day - 1, "zuanpan");
                btnFinish.gameObject.SetActive(true);
                actionButton = btnFinish;
                icon.sprite = Resources.Load("png/missonItem/misson_tips5", typeof(Sprite)) as Sprite;
            }
                break;
            case "fuli":
            {
                progress = braleTecDayMissonData.GetDay_MissonData(itemData.day - 1, "fuli");
                btnFinish.gameObject.SetActive(true);
                actionButton = btnFinish;
                icon.sprite = Resources.Load("png/missonItem/misson_tips6", typeof(Sprite)) as Sprite;
            }
                break;
            case "linghongbao":
            {
                progress = braleTecDayMissonData.GetDay_MissonData(itemData.day - 1, "linghongbao");
                btnFinish.gameObject.SetActive(true);
                actionButton = btnFinish;
                icon.sprite = Resources.Load("png/missonItem/misson_tips7", typeof(Sprite)) as Sprite;
            }
                break;
            case "tiaozhan":
            {
                progress = braleTecDayMissonData.GetDay_MissonData(itemData.day - 1, "tiaozhan");
                btnPass.gameObject.SetActive(true);
                actionButton = btnPass;
                icon.sprite = Resources.Load("png/missonItem/misson_tips1", typeof(Sprite)) as Sprite;
            }
                break;
        }

        // With num 3 and progress 2 the label reads 2/3 and the bar fills to about 0.67. Progress
        // above num still prints the real count, while Image.fillAmount clamps the bar at full.
        lbSbr.text = progress + "/" + itemData.num;
        sbrPro.fillAmount = (float)progress / itemData.num;
        // Once the target is met, the action button gives way to one of two buttons. btnStop shows
        // when isMissonPass reports this day and order as claimed, and btnGetMisson shows
        // otherwise.
        if (progress >= itemData.num)
        {
            // actionButton stays null for an unknown type, so nothing is hidden then.
            if (actionButton != null)
            {
                if (actionButton)
                    actionButton.gameObject.SetActive(false);
            }
            
            bool isCompelet = braleTecData.isMissonPass(itemData.day, itemData.order);
            
            if (isCompelet)
            {
                btnStop.gameObject.SetActive(true);
                btnGetMisson.gameObject.SetActive(false);
            }
            else
            {
                btnStop.gameObject.SetActive(false);
                btnGetMisson.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// With getMissonDay at 3, a task for day 2 shows the notice and returns, while a task for day
    /// 3 or later goes on.
    /// </summary>
    public void toVideo()
    {
        // Actions are allowed only for tasks of today or later; both days count from 1.
        if (braleTecData.getMissonDay() > itemData.day)
        {
            MenuManager.Instance.ShowCommonNews("活动已过期");
            return;
        }
        
        // The video type fields are set before the ad starts. Only the ad callback adds one to
        // today's shipin counter and has NewPlayerGift switch its day task list.
        braleTecCommonData.video_Type = "xinRenHaoLi";
        braleTecCommonData.video_Type_cn = "新人豪礼";
        AsMgr.ins.showVideoAd(new CallBack(()=>
        {
            braleTecDayMissonData.addDay_MissonData("shipin");
            MenuManager.Instance.NewPlayerGift.GetComponent<NewPlayerGift>().switchDay_misson();
            
        }),null);
    }

    public void toPass()
    {
        if (braleTecData.getMissonDay() > itemData.day)
        {
            MenuManager.Instance.ShowCommonNews("活动已过期");
            return;
        }
        // Pass and star tasks are met by playing levels, so this only closes the gift panel.
        MenuManager.Instance.NewPlayerGift.SetActive(false);
    }

    public void toShare()
    {
        if (braleTecData.getMissonDay() > itemData.day)
        {
            MenuManager.Instance.ShowCommonNews("活动已过期");
            return;
        }
        MenuManager.Instance.NewPlayerGift.SetActive(false);
    }

    public void toFisish()
    {
        if (braleTecData.getMissonDay() > itemData.day)
        {
            MenuManager.Instance.ShowCommonNews("活动已过期");
            return;
        }
        
        // Each type opens its own window; any other type does nothing past the day check.
        if (itemData.type == "zuanpan")
        {
            MenuManager.Instance.turnTableWindow.SetActive(true);
            MenuManager.Instance.NewPlayerGift.SetActive(false);
        }
        else if(itemData.type == "fuli") 
        {
            if (AsMgr.ins)
                AsMgr.ins.statisticalYMEvents("haoli_click", "1");
            // The fuli checks run in order: no uses left today gives one notice, and uses left
            // with the wait timer still running gives another and returns.
            if (braleTecFuliData.GetFuliTime() <= 0)
                MenuManager.Instance.ShowCommonNews("请明天再来");
            else
            {
                if (braleTecFuliData.GetFuli_waitTime() > 0)
                {
                    MenuManager.Instance.ShowCommonNews("活动尚未开始");
                    return;
                }
                MenuManager.Instance.ClickRewardWindow.SetActive(true);
                MenuManager.Instance.NewPlayerGift.SetActive(false);
            }
        }
        else if(itemData.type == "linghongbao")
        {
            if (braleTecQuickRedPackData.GetQuickRedPackTime() <= 0)
                MenuManager.Instance.ShowCommonNews("请明天再来");
            else
            {
                if (braleTecQuickRedPackData.GetQuickRedPack_waitTime() > 0)
                {
                    MenuManager.Instance.ShowCommonNews("活动尚未开始");
                    return;
                }
                // popoCash is rolled only while it is 0, so an amount already rolled is kept until
                // UIUserInfo.addCash sets it back to 0.
                if (braleTecCommonData.popoCash == 0)
                {
                    braleTecCommonData.popoCash = braleTecData.saveLineCash(braleTecData.calculationCash());
                    braleTecCommonData.popoCash *= braleTecData.getCashPower();
                }

                // Each request is queued in myOpenRedPackWindowData. The window is opened only
                // when this entry is the only one queued, so a tap while one is pending just adds
                // to the queue.
                OpenRedPackWindowData data = new OpenRedPackWindowData();
                data.name = "领红包";
                data.isDouble = false;
                braleTecCommonData.myOpenRedPackWindowData.Add(data);

                if (braleTecCommonData.myOpenRedPackWindowData.Count < 2)
                    MenuManager.Instance.redPackCashWindow.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The buttons are swapped in place without rebuilding the row. MissonCompelet records the
    /// claim, so a later InitMissonItem for this task shows btnStop.
    /// </summary>
    public void toReceive()
    {
        MenuManager.Instance.ShowCommonNews("任务完成");
        braleTecData.addMissonSpeed(itemData.activty);

        btnStop.gameObject.SetActive(true);
        btnGetMisson.gameObject.SetActive(false);
        
        braleTecData.MissonCompelet(itemData.day, itemData.order);
    }

    /// <summary>
    /// Handler for the claimed button; it only shows a notice.
    /// </summary>
    public void isCompelet()
    {
        MenuManager.Instance.ShowCommonNews("任务奖励已经领取");
    }
 
}
