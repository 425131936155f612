/*
 * Drives one mission row. InitItem reads the text, reward and target from
 * Sy_WorkJsonData.WorkMissonDataList and shows one of three buttons (claimed, in progress, claim)
 * based on BraleTecWorkData. Mission 0 tracks online time in seconds against maxTime minutes,
 * refreshed each frame by Update. Other missions compare a stored progress count with maxTime.
 * Doing opens the place where the mission's action happens, and Get marks it claimed and opens the
 * money window with the reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class wk_missonItem : MonoBehaviour {

    /// <summary>
    /// Target value: minutes of online time for mission 0, a progress count for other missions.
    /// </summary>
    int maxTime;
    /// <summary>
    /// Set only for mission 0 while its online time is below target.
    /// </summary>
    bool isUpdate = false;
    int ID;
    int walletNum;

    public Text LbTips;
    public Text lbWalletNum;
    public Text lbDoingText;

    public GameObject btnDoing;
    public GameObject btnPass;
    public GameObject btnGet;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		if (isUpdate)
        {
            float time = BraleTecWorkData.OnlineTime;
            // maxTime 10 means 600 seconds, and at 599.9 the cast gives 599, so the row is still
            // counting. The label shows elapsed time, not time remaining.
            if((int)time < maxTime * 60)
            {
                isUpdate = true;
                int minute = Mathf.FloorToInt(time / 60);
                int second = Mathf.FloorToInt(time - minute * 60);
                lbDoingText.text = string.Format("{0:00}:{1:00}", minute, second);
            }
            else
            {
                btnGet.SetActive(true);
                btnDoing.SetActive(false);
            }
        }
	}

    //初始化一条任务
    public void InitItem(int id)
    {
        ID = id;
        LbTips.text = Sy_WorkJsonData.WorkMissonDataList[ID].misson;
        walletNum = Sy_WorkJsonData.WorkMissonDataList[ID].walletNum;
        lbWalletNum.text = "+" + walletNum;

        
        // Stored progress, used only by missions other than 0.
        int progress = BraleTecWorkData.GetMissonProgress(ID);
        maxTime = Sy_WorkJsonData.WorkMissonDataList[ID].maxTime;


        btnPass.SetActive(false);
        btnGet.SetActive(false);
        btnDoing.SetActive(false);
        // Rows are reused for different ids, so all buttons and the per-frame flag are reset
        // first.
        isUpdate = false;

        // The claimed check comes first, so a claimed mission never shows Doing or claim.
        if (BraleTecWorkData.getMissonPassID(ID))//任务完成已领取
        {
            btnPass.SetActive(true);
            return;
        }

        if (ID > 0)//任务未领取
        {
            if (progress < maxTime)
            {
                btnDoing.SetActive(true);
                // Shows a count such as "1/3".
                lbDoingText.text = progress + "/"+ maxTime;
            }
            else
            {
                btnGet.SetActive(true);
                return;
            }
        }
        else//在线任务
        {
            // Formats elapsed time the same way Update does. For 75 seconds this gives "01:15".
            float time = BraleTecWorkData.OnlineTime;
            if ((int)time < maxTime * 60)
            {
                btnDoing.SetActive(true);
                isUpdate = true;
                int minute = Mathf.FloorToInt(time / 60);
                int second = Mathf.FloorToInt(time - minute * 60);
                lbDoingText.text = string.Format("{0:00}:{1:00}", minute, second);
            }
            else
            {
                btnGet.SetActive(true);
            }
        }
    }

    //已领取
    public void Pass()
    {

    }

    //做任务
    public void Doing()
    {
        // IDs 1, 2 and 4 close the mission window and open the matching window. ID 3 only closes
        // it. Any other ID, including 0, does nothing.
        switch (ID)
        {
            case 1://登录
                {
                    CanvasWorkingMgr._ins.missonWindow.SetActive(false);
                    CanvasWorkingMgr._ins.MainWindow.SetActive(true);
                }
                break;
            case 2://打工
                {
                    CanvasWorkingMgr._ins.missonWindow.SetActive(false);
                    CanvasWorkingMgr._ins.WorkingWindow.SetActive(true);
                }
                break;
            case 3://养成
                {
                    CanvasWorkingMgr._ins.missonWindow.SetActive(false);
                }
                break;
            case 4://签到
                {
                    CanvasWorkingMgr._ins.missonWindow.SetActive(false);
                    MenuManager.Instance.ClickRewardWindow.SetActive(true);
                }
                break;
        }


    }

    //获取奖励
    public void Get()
    {
        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("qianbao_renwu_finish", ID.ToString());
        }
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
      

        // Marking the mission claimed first means that a rebuilt row shows the claimed button.
        BraleTecWorkData.addMissonPassID(ID);
        btnPass.SetActive(true);
        btnGet.SetActive(false);

        // Uses the same reward handoff as wk_WorkItem.Get: MoneyType 2 and willAddExp, set before
        // the money window opens.
        BraleTecWorkData.MoneyType = 2;
        BraleTecWorkData.willAddExp = walletNum;

        CanvasWorkingMgr._ins.missonWindow.SetActive(false);
        CanvasWorkingMgr._ins.getMoneyWindow.SetActive(true);
    }

}
