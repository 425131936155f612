/*
 * Runs a timed tapping mini-game that grants lives, or lives plus cash, depending on how many taps
 * land before a random deadline. Each time the window is shown it resets to idle. Outside a round,
 * inputOk checks the cooldown and the daily plays, then plays a video ad whose completion callback
 * calls toWait. toWait sets isStart and isWait, and the startInputGame coroutine clears isWait
 * after a three-second countdown. From then on Update counts delTime down while each inputOk tap
 * raises addNum and redraws the bar, until ToReward picks a tier and closes the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClickRewardWindow : MonoBehaviour
{
    /// <summary>
    /// Bounds for the play length that toWait draws with Random.Range(minTime, MaxTime), so a round
    /// lasts between 4 and 7 seconds after the countdown.
    /// </summary>
    private float minTime = 4f;
    private float MaxTime = 7f;

    /// <summary>
    /// Seconds left in the running round; Update decrements it only while isStart is true and
    /// isWait is false.
    /// </summary>
    private float delTime;
    /// <summary>
    /// Taps scored in the current round, reset to 0 by toWait; a strike tap adds 2 instead of 1.
    /// </summary>
    private int addNum;
    /// <summary>
    /// isStart stays true from toWait until the timer expires; isWait is true during the countdown,
    /// so taps and the timer are both ignored then.
    /// </summary>
    private bool isStart;
    private bool isWait;

    public GameObject maskBG;
    public GameObject handTips;
    public GameObject inputTips;
    public GameObject btnStartTips;
    public GameObject btnInputTips;

    public GameObject WaitTimeStart;
    public Text lbWaitTime;

    public Text lbPlayTime;
    public Image Imgprogress;

    /// <summary>
    /// Tap thresholds for the three reward tiers, paired by index with fillAmountList, the bar fill
    /// where each threshold sits; changeFillAmount and ToReward both rely on the ascending order.
    /// </summary>
    private List<int> inputRewardNumList = new List<int> { 15, 25, 40 };
    private List<float> fillAmountList = new List<float> { 0.21f, 0.52f, 0.93f };
    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        isStart = false;
        maskBG.SetActive(false);
        handTips.SetActive(false);
        inputTips.SetActive(false);

        btnStartTips.SetActive(true);
        btnInputTips.SetActive(false);
        WaitTimeStart.SetActive(false);
        lbWaitTime.gameObject.SetActive(false);

        Imgprogress.fillAmount = 0;

        lbPlayTime.text = "今日剩余：" + braleTecFuliData.GetFuliTime();

        // Hides every strike popup left under the bar, so showStrikeTips can find them as inactive
        // children and reuse them.
        int childCount = Imgprogress.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            if (Imgprogress.transform.GetChild(i).gameObject.activeSelf)
            {
                Imgprogress.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (isStart && !isWait)
        {
            delTime -= Time.deltaTime;
            // isStart is cleared before ToReward so the reward runs once, not on every later
            // frame.
            if (delTime <= 0)
            {
                isStart = false;
                ToReward();
            }
        }
    }


    /// <summary>
    /// Button handler with two roles: during a live round it scores a tap, otherwise it tries to
    /// start a round.
    /// </summary>
    public void inputOk()
    {
        if (isStart)
        {
            if (!isWait)
            {
                int tapNum = 1;
                bool isStrike = false;
                // About a one-in-ten chance that a tap counts double and shows a strike popup.
                if (Random.Range(0, 1f) < 0.1)
                {
                    tapNum *= 2;
                    isStrike = true;
                }

                addNum += tapNum;

                changeFillAmount();

                if (isStrike)
                {
                    showStrikeTips();
                }
            }
        }
        else
        {
            // A positive wait time means the cooldown has not passed, so the window closes with a
            // notice instead.
            if(braleTecFuliData.GetFuli_waitTime()>0)
            {
                MenuManager.Instance.ShowCommonNews("活动尚未开始");
                this.gameObject.SetActive(false);
                return;
            }

            // The round starts only inside the ad callback, so when AsMgr.ins is missing a press
            // does nothing.
            if (braleTecFuliData.userFuliTime())
            {
                if (AsMgr.ins)
                {
                    AsMgr.ins.statisticalYMEvents("fuli_click", "1");
                    braleTecCommonData.video_Type = "fuli";
                    braleTecCommonData.video_Type_cn = "福利";
                    AsMgr.ins.showVideoAd(delegate
                    {
                        // On a finished ad: start the countdown, spend one daily play, refresh the
                        // label and restart the cooldown.
                        toWait();
                        braleTecFuliData.DelFuliTime();

                        AsMgr.ins.statisticalYMEvents("fuli_success", "1");
                        lbPlayTime.text = "今日剩余：" + braleTecFuliData.GetFuliTime();
                        braleTecFuliData.resetFuliWaitTime();
                    });
                }
            }
            else
            {
                MenuManager.Instance.ShowCommonNews("请明天再来");
                this.gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Reuses the first inactive child of Imgprogress, or loads a new prefab, and places it over
    /// the bar's current fill: fillAmount*700-350 maps 0..1 onto -350..350, so a fill of 0.52 gives
    /// x = 14.
    /// </summary>
    private void showStrikeTips()
    {
        int childCount = Imgprogress.transform.childCount;
        bool isHave = false;
        for (int i = 0; i < childCount; i++)
        {
            if (!Imgprogress.transform.GetChild(i).gameObject.activeSelf)
            {
                Imgprogress.transform.GetChild(i).gameObject.SetActive(true);
                Imgprogress.transform.GetChild(i).GetComponent<strikeTipsAni>().showNews(new Vector3(Imgprogress.fillAmount * 700 - 350,0,0));
                isHave = true;
                break;
            }
        }

        if (isHave)
            return;

        GameObject strikeTips = (GameObject)Instantiate(Resources.Load("Prefabs/strikeTips"), Vector3.zero, Quaternion.identity);
        strikeTips.transform.SetParent(Imgprogress.transform);
        strikeTips.transform.localPosition = Vector3.zero;
        strikeTips.transform.localScale = Vector3.one;

        strikeTips.GetComponent<strikeTipsAni>().showNews(new Vector3(Imgprogress.fillAmount * 700 - 350, 0, 0));
    }

    /// <summary>
    /// Maps addNum piecewise-linearly so each threshold lands on its marker: 0..15 taps fill
    /// 0..0.21, 15..25 fill 0.21..0.52, 25..40 fill 0.52..0.93, and 40 or more fill the whole bar.
    /// For example, 20 taps gives 5/10*0.31+0.21 = 0.365.
    /// </summary>
    private void changeFillAmount()
    {
        if (addNum < (inputRewardNumList[0]))
        {
            Imgprogress.fillAmount = (float)addNum / inputRewardNumList[0] * (fillAmountList[0]);
        }
        else if (addNum < (inputRewardNumList[1]))
        {
            int baseIndex = 0;
            int toIndex = 1;

            int segmentProgress = addNum - inputRewardNumList[baseIndex];
            int segmentLength = inputRewardNumList[toIndex] - inputRewardNumList[baseIndex];

            Imgprogress.fillAmount = (float)segmentProgress / segmentLength * (fillAmountList[toIndex] - fillAmountList[baseIndex]) + (fillAmountList[baseIndex]);

        }
        else if (addNum < (inputRewardNumList[2]))
        {
            int baseIndex = 1;
            int toIndex = 2;

            int segmentProgress = addNum - inputRewardNumList[baseIndex];
            int segmentLength = inputRewardNumList[toIndex] - inputRewardNumList[baseIndex];

            Imgprogress.fillAmount = (float)segmentProgress / segmentLength * (fillAmountList[toIndex] - fillAmountList[baseIndex]) + (fillAmountList[baseIndex]);
        }
        else
        {
            Imgprogress.fillAmount = 1;
        }
    }


    /// <summary>
    /// Both flags are set so the timer and taps wait for startInputGame; delTime is drawn here, but
    /// it only starts running once the countdown ends.
    /// </summary>
    private void toWait()
    {
        isStart = true;
        isWait = true;
        maskBG.SetActive(true);
        handTips.SetActive(true);
        inputTips.SetActive(true);

        btnStartTips.SetActive(false);
        btnInputTips.SetActive(true);

        lbWaitTime.text = "" + 3;
        lbWaitTime.gameObject.SetActive(true);

        addNum = 0;

        delTime = Random.Range(minTime, MaxTime);

        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.fuliWav);
        StartCoroutine(startInputGame());
    }

    /// <summary>
    /// Counts 3, 2, 1 at one-second steps, then opens the round and shows the start banner for one
    /// more second, during which taps already count.
    /// </summary>
    IEnumerator startInputGame()
    {
        lbWaitTime.text = "" + 3;
        yield return new WaitForSeconds(1);

        lbWaitTime.text = "" + 2;
        yield return new WaitForSeconds(1);

        lbWaitTime.text = "" + 1;
        yield return new WaitForSeconds(1);

        isWait = false;

        maskBG.SetActive(false);
        handTips.SetActive(false);
        lbWaitTime.gameObject.SetActive(false);

        WaitTimeStart.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        WaitTimeStart.gameObject.SetActive(false);
    }

    private void CloseWindow()
    {
        // The window stays open for the whole round, countdown included.
        if (isStart)
        {
            return;
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Credits the play to the missions, then pays by tier: under 15 taps nothing, 15..24 one life,
    /// 25..39 two lives, 40 or more two lives plus cash. showReward's index 0 or 1 follows the
    /// tier.
    /// </summary>
    private void ToReward()
    {
        UIUserInfo._ins.updataClickRewardPoint();

        braleTecDayMissonData.addDay_MissonData("fuli");
        BraleTecWorkData.AddMissonProgress(4, 1);
        if (addNum < (inputRewardNumList[0]))
        {
            MenuManager.Instance.ShowCommonNews("还差一点,下次继续努力");
        }
        else if (addNum < (inputRewardNumList[1]))
        {
            int lifeNum = 1;
            InitScriptName.InitScript.Instance.AddLife(lifeNum);
            MenuManager.Instance.showReward(0);
        }
        else if (addNum < (inputRewardNumList[2]))
        {
            int lifeNum = 2;
            InitScriptName.InitScript.Instance.AddLife(lifeNum);
            MenuManager.Instance.showReward(1);
        }
        else
        {
            int lifeNum = 2;
            InitScriptName.InitScript.Instance.AddLife(lifeNum);
            float cashNum = braleTecData.saveLineCash(braleTecData.calculation_TurnTable_Cash(false));
            MenuManager.Instance.showReward_Sp1(cashNum);
        }
        this.gameObject.SetActive(false);
    }
}
