/*
 * Drives one timed job row. InitItem reads the job's duration and reward from
 * Sy_WorkJsonData.WorkContentDataList and shows one of three buttons (start, in progress, collect)
 * based on the shared BraleTecWorkData state. While this row's job runs, Update watches the shared
 * workWaitTime countdown; at zero it marks the job passed and switches to collect. Get hands the
 * reward to BraleTecWorkData and opens the money window.
 */
using UnityEngine;
using UnityEngine.UI;

public class wk_WorkItem : MonoBehaviour {

    /// <summary>
    /// Index into WorkContentDataList; it also picks the icon and is the value passed to
    /// BraleTecWorkData.
    /// </summary>
    int ID = 0;
    /// <summary>
    /// True only while this row's job is the running one.
    /// </summary>
    bool isUpdata;
    int walletNum;

    public Text lbTips;
    public Text lbWalletNum;
    public Text lbTimeNum;
    public Image icon;

    public GameObject btnPlay;
    public GameObject btnDoing;
    public GameObject btnGet;
    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
		if (isUpdata)
        {
            // The countdown is read from shared data, not lowered here. It is clamped to 0 so the
            // label never shows a negative time.
            if(BraleTecWorkData.workWaitTime <= 0)
            {
                BraleTecWorkData.workWaitTime = 0;
                isUpdata = false;
                BraleTecWorkData.WorkPass(ID);
                btnGet.SetActive(true);
                btnDoing.SetActive(false);
            }

            setTimeNum();
        }
	}

    //初始化打工条件
    public void InitItem(int id)
    {
        ID = id;
        // Time is in seconds and the cast truncates, so 1800 shows 30 minutes and 90 shows 1.
        lbTips.text = "打工" + (int)(Sy_WorkJsonData.WorkContentDataList[id].Time/60f) + "分钟";
        walletNum = Sy_WorkJsonData.WorkContentDataList[id].walletNum;
        lbWalletNum.text = "+" + walletNum;
        // Icons are numbered from 1, so id 0 loads item1.
        icon.sprite = Resources.Load("WorkSys/pic/item" + (id + 1), typeof(Sprite)) as Sprite;

        btnPlay.SetActive(false);
        btnGet.SetActive(false);
        btnDoing.SetActive(false);

        // A running job takes priority over a passed one, and start shows only when neither
        // applies.
        if(id == BraleTecWorkData.GetWorkingID())
        {
            isUpdata = true;
            btnDoing.SetActive(true);
            setTimeNum();
        }
        else if(BraleTecWorkData.GetWorkingPassID().Contains(id))
        {
            btnGet.SetActive(true);
        }
        else
        {
            btnPlay.SetActive(true);
        }
    }

    //设置时间字符串
    void setTimeNum()
    {
        // For 125.7 seconds, minute is 2 and second is FloorToInt(5.7) = 5, giving "02:05".
        int minute = Mathf.FloorToInt(BraleTecWorkData.workWaitTime / 60);
        int second = Mathf.FloorToInt(BraleTecWorkData.workWaitTime - minute * 60);
        lbTimeNum.text = string.Format("{0:00}:{1:00}", minute, second);
    }

    //开始打工
    public void PlayWork()
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
        // The false branch tells the player that only one job can run at a time.
        if (BraleTecWorkData.PlayWork(ID))
        {
            isUpdata = true;
            btnPlay.SetActive(false);
            btnDoing.SetActive(true);
        }
        else
        {
            MenuManager.Instance.ShowCommonNews("一次只能进行一种打工");
        }
    }

    //正在打工
    public void Doing()
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
        MenuManager.Instance.ShowCommonNews("打工中！");
    }

    //获取奖励
    public void Get()
    {
        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("qianbao_dagong_finish", ID.ToString());
        }
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
        btnPlay.SetActive(true);
        btnGet.SetActive(false);

        // Adds 1 to the progress of mission 2, the mission whose Doing button opens the working
        // window.
        BraleTecWorkData.AddMissonProgress(2, 1);
        BraleTecWorkData.DelWorkPass(ID);

        // The reward is stored in shared fields before the money window is opened.
        BraleTecWorkData.MoneyType = 2;
        BraleTecWorkData.willAddExp = walletNum;
        CanvasWorkingMgr._ins.WorkingWindow.SetActive(false);
        CanvasWorkingMgr._ins.getMoneyWindow.SetActive(true);
    }

}
