/*
 * Wallet hub window. It shows level, experience bar, remaining free and video claims and the free
 * cooldown, and refreshes the cooldown label and the red dots every frame. Its buttons start a
 * free claim or a video claim by setting willAddExp and MoneyType and opening the next window in
 * the chain. It only reads the BraleTecWorkData timers and never ticks them.
 */
using UnityEngine;
using UnityEngine.UI;

public class wk_MainWindow : MonoBehaviour
{
    public GameObject Misson_RedPoint;
    public GameObject Work_RedPoint;
    public GameObject Free_RedPoint;
    public Text lbLevel;
    public Text lbExp;
    public Text lbExp1;
    public Text lbExp2;
    public Text lbFreeTime;
    public Text lbFree_WaitTime;
    public Text lbVideoTime;
    public Image lbPressTop;

    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void OnEnable()
    {
        UpdataData();
        
    }
    // Update is called once per frame
    void Update()
    {
        Updata_AddWaitTime();
        UpDataRedPoint();
    }
    public void UpdataData()
    {
        // This is the current level's threshold, not the player's experience.
        int nowExp = Sy_WorkJsonData.WorkLevelDataList[BraleTecWorkData.getLevel()].Exp;
        int oldExp = 0;
        if (BraleTecWorkData.getLevel() > 0)
        {
            oldExp = Sy_WorkJsonData.WorkLevelDataList[BraleTecWorkData.getLevel() - 1].Exp;
        }

        lbLevel.text = BraleTecWorkData.getLevel() + "级";
        lbExp.text = "钱包" + ":" + BraleTecWorkData.getExp() + "/" + nowExp;
        lbExp1.text = nowExp + "";
        lbExp2.text = (nowExp- BraleTecWorkData.getExp()) + "";
        lbFreeTime.text = "今日剩余" + BraleTecWorkData.getFreeTime() + "次";
        lbVideoTime.text = "今日剩余" + BraleTecWorkData.getVideoTime()+"次";

        lbPressTop.fillAmount = (float)(BraleTecWorkData.getExp() - oldExp) / (float)(nowExp - oldExp);
        Updata_AddWaitTime();
        UpDataRedPoint();
    }
    /// <summary>
    /// While the cooldown is above zero it shows mm:ss and hides the free dot; 125.7 s shows as
    /// 02:05. Otherwise the dot shows only while free claims remain.
    /// </summary>
    private void Updata_AddWaitTime()
    {
        float addWaitTime = BraleTecWorkData.AddWaitTime;
        if (addWaitTime > 0)
        {
            if (!lbFree_WaitTime.gameObject.activeSelf)
            {
                lbFree_WaitTime.gameObject.SetActive(true);
            }

            if(Free_RedPoint.gameObject.activeSelf)
            {
                Free_RedPoint.gameObject.SetActive(false);
            }
            int waitMinutes = Mathf.FloorToInt(addWaitTime/ 60);
            int waitSeconds = Mathf.FloorToInt((addWaitTime - waitMinutes*60));
            string time = string.Format("{0:00}:{1:00}",  waitMinutes, waitSeconds);
            lbFree_WaitTime.text = "下次免费取钱：" + time;
        }
        else
        {
            if (lbFree_WaitTime.gameObject.activeSelf)
            {
                lbFree_WaitTime.gameObject.SetActive(false);
            }

            if (BraleTecWorkData.getFreeTime()>0)
            {
                if(!Free_RedPoint.gameObject.activeSelf)
                Free_RedPoint.gameObject.SetActive(true);
            }
            else
            {
                if (Free_RedPoint.gameObject.activeSelf)
                    Free_RedPoint.gameObject.SetActive(false);
            }
            
        }

       
    }

    /// <summary>
    /// The mission dot lights when any mission not yet passed is met: mission 0 by more than 1800 s
    /// online, the others by progress reaching maxTime. GetMissonProgress inserts zero entries for
    /// unseen ids as it checks.
    /// </summary>
    private void UpDataRedPoint()
    {
        /// <summary>
        /// 任务小红点
        /// </summary>

        bool isMissonPass = false;
        for (int i=0;i< Sy_WorkJsonData.WorkMissonDataList.Count;i++)
        {
            if(!BraleTecWorkData.getMissonPassID(i))
            {
                if(i==0&& BraleTecWorkData.OnlineTime > 1800)
                {
                    isMissonPass = true;
                }
                else if(BraleTecWorkData.GetMissonProgress(i) >= Sy_WorkJsonData.WorkMissonDataList[i].maxTime)
                    {
                    isMissonPass = true;
                }

            }
        }

        Misson_RedPoint.SetActive(isMissonPass);

        /// <summary>
        /// 工作小红点
        /// </summary>

        bool isWorkPass = false;
        // The work dot lights while finished jobs are waiting or while the job countdown is
        // exactly zero.
        if(BraleTecWorkData.isWorkPass())
        {
            isWorkPass = true;
        }
        else if(BraleTecWorkData.workWaitTime == 0)
        {
            isWorkPass = true;
        }

        Work_RedPoint.SetActive(isWorkPass);
    }

    public void GotoWorking()
    {

        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("qianbao_dagong_click", "1");
        } 
        

        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
        CanvasWorkingMgr._ins.WorkingWindow.SetActive(true);
        gameObject.SetActive(false);

        

    }
    public void GotoMisson()
    {

        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("qianbao_renwu_click", "1");
        } 

        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
        CanvasWorkingMgr._ins.missonWindow.SetActive(true);
        gameObject.SetActive(false);
        
    }
    public void GotoTixian()
    {
       
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
        MenuManager.Instance.WalletWindow.SetActive(true);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// A running cooldown blocks the claim with a message. Otherwise useFreeTime spends a claim and
    /// starts the next cooldown. The reward is a random 50 to 99 (the int Range excludes 100) with
    /// MoneyType 1, and the get-money window opens.
    /// </summary>
    public void FreeMoney()
    {

        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("qianbao_get_free_click", "1");
        } 


        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
        if (BraleTecWorkData.AddWaitTime > 0)
        {
           
            float addWaitTime = BraleTecWorkData.AddWaitTime;
            int waitMinutes = Mathf.FloorToInt(addWaitTime / 60);
            int waitSeconds = Mathf.FloorToInt(addWaitTime - waitMinutes * 60);
            string time = string.Format("{0:00}:{1:00}", waitMinutes, waitSeconds);
            MenuManager.Instance.ShowCommonNews(time+ "后可再次取钱");
           
            return;
        }

        if (BraleTecWorkData.useFreeTime())
        {

            if (AsMgr.ins)
            {
                AsMgr.ins.statisticalYMEvents("qianbao_get_free_success", "1");
            } 


            BraleTecWorkData.MoneyType = 1;

            BraleTecWorkData.willAddExp = Random.Range(50,100);
            CanvasWorkingMgr._ins.getMoneyWindow.SetActive(true);
            gameObject.SetActive(false);

        }
        else
        {
            MenuManager.Instance.ShowCommonNews("今天次数已用完，请明天再来");
        }


    }
    /// <summary>
    /// The video count is spent only in the success callback. The reward is a fixed 1500 with
    /// MoneyType 0, and the flow goes straight to the animation, skipping the get-money window. The
    /// click sound plays only when a claim remains.
    /// </summary>
    public void VideoMoney()
    {

        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("qianbao_get_shipin_click", "1");
        } 

        if (BraleTecWorkData.useVideoTime())
        {

            SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);


            if (AsMgr.ins)
            {
                braleTecCommonData.video_Type = "qianbao_shipinquqian";
                braleTecCommonData.video_Type_cn = "钱包视频取钱";
                braleTecCommonData.isShowFullVideo = BraleTecADData.isOpenFullVideo((int)braleTecCommonData.TakeType.qupinshiqu);

                AsMgr.ins.showVideoAd(() =>
                {
                    BraleTecWorkData.delVideoTime();


                    AsMgr.ins.statisticalYMEvents("qianbao_get_shipin_success", "1");


                    BraleTecWorkData.willAddExp =1500;
                    BraleTecWorkData.MoneyType= 0;

                    // Changes memory only. The addExp call in the animation that follows writes
                    // the record, progress included.
                    BraleTecWorkData.AddMissonProgress(1, 1);
                   
                    CanvasWorkingMgr._ins.levelUPAni.SetActive(true);
                    gameObject.SetActive(false);
                  
                },
                () =>
                {
                    
                });
            }

        }
        else
        {
            MenuManager.Instance.ShowCommonNews("今日次数已经用完");
        }
    }
}
