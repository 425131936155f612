/*
 * Runs the sign-in window. Enabling it refreshes the labels and every item and arms a one-time
 * DragonBones animation. getSigninReward and getContinueSigninReward check the saved sign-in
 * state, set the video type fields and show a rewarded video. Their callbacks update the state;
 * the daily one also credits that day's reward from signinRewardList, records it and closes the
 * window. signinItemList and signinRewardList are read in parallel, so each item needs a reward at
 * the same index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class signinWindow : MonoBehaviour
{
    public Text lbMaxDay;

    public Text lbContinueDay;

    public List<signinItem> signinItemList = new List<signinItem>();

    public List<int> signinRewardList = new List<int>();


    private bool IsPlayDragonBonesAni = false;

    //骨骼动画
    public DragonBones.UnityArmatureComponent dragonBones;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        IsPlayDragonBonesAni = false;
        UpdateData();
    }

    // Update is called once per frame
    void Update()
    {
        // Waits until the armature's animation exists, then plays it once per enable; the
        // playTimes argument 1 runs it a single time.
        if (!IsPlayDragonBonesAni && dragonBones.animation !=null)
        {
            Debug.Log("IsPlayDragonBonesAni__" + IsPlayDragonBonesAni);
            IsPlayDragonBonesAni = true;
            dragonBones.animation.Play("newAnimation", 1);
        }
    }

    public void UpdateData()
    {
        lbMaxDay.text = "连续签到" + braleTecCommonData.maxContinueDay + "天可获得提现机会";
        int continueDay = braleTecData.mySigninData().continueSigninDay;
        // A continuous sign-in already done today counts toward the shown total. For example,
        // continueSigninDay 2 with isContinuePass 1 shows 3.
        if (braleTecData.mySigninData().isContinuePass == 1)
        {
            continueDay++;
        }
        lbContinueDay.text = "已连续签到" + continueDay + "/" + braleTecCommonData.maxContinueDay + "天";
        
        for (int i = 0; i < signinItemList.Count; i++)
        {
            signinItemList[i].switchMask(signinRewardList[i]);
        }
    }

    public void getSigninReward()
    {
        //数组越界
        if (braleTecData.mySigninData().signinDay > signinItemList.Count)
        {
            MenuManager.Instance.ShowCommonNews("你已经领取全部奖励");
            return;
        }

        if (braleTecData.mySigninData().isPass == 1)
        {
            MenuManager.Instance.ShowCommonNews("今日奖励已经领取");
            return;
        }
        braleTecCommonData.video_Type = "qiandao";
        braleTecCommonData.video_Type_cn = "普通签到";
        braleTecCommonData.isShowFullVideo = BraleTecADData.isOpenFullVideo(7);
        if (AsMgr.ins)
        {
            AsMgr.ins.showVideoAd(addSigninReward);
        }

    }

    public void getContinueSigninReward()
    {
        int continueDay = braleTecData.mySigninData().continueSigninDay;
        if (braleTecData.mySigninData().isContinuePass == 1)
        {
            continueDay++;
        }
        // Uses the same today-inclusive count as UpdateData, so once it reaches maxContinueDay,
        // further requests stop here.
        if (continueDay >= braleTecCommonData.maxContinueDay)
        {
            MenuManager.Instance.ShowCommonNews("提交已申请，等待审核");
            return;
        }

        if (braleTecData.mySigninData().isContinuePass == 1)
        {
            MenuManager.Instance.ShowCommonNews("今日已签到,连续签到可获得红包");
            return;
        }
        braleTecCommonData.video_Type = "lianxu_qiandao";
        braleTecCommonData.video_Type_cn = "连续签到";
        braleTecCommonData.isShowFullVideo = BraleTecADData.isOpenFullVideo(8);
        if (AsMgr.ins)
        {
            AsMgr.ins.showVideoAd(addContinueSigninReward);
        }
    }

    void addSigninReward()
    {
        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("qiandao_get", "" + braleTecData.mySigninData().signinDay);
        }
        braleTecData.signinCompelet();
        // The index reads signinDay after signinCompelet has run, minus one for the zero-based
        // list.
        float reward = signinRewardList[braleTecData.mySigninData().signinDay - 1];
        reward = braleTecData.saveLineCash(reward);
        braleTecData.addCash(reward);
        walletData data = new walletData
        {
            cashNum = reward,
            type = "签到奖励"
        };
        System.DateTime currentTime = System.DateTime.Now;
        currentTime = currentTime.ToLocalTime();
        data.DataTime = currentTime.ToString();
        braleTecWalletData.addWalletData(data);
        braleTecCommonData.interactiveWalletData = data;
        MenuManager.Instance.cashWindow.SetActive(true);
        UIUserInfo._ins.updataSigninRedPoint();
        transform.GetComponent<AnimationManager>().CloseMenu();
    }

    void addContinueSigninReward()
    {
        braleTecData.conituneSigninCompelet();
        UpdateData();
        // Adds one for today, as UpdateData does. For example, with maxContinueDay 7 and
        // continueSigninDay 6 after the call, 6 + 1 >= 7 shows the completion message.
        if (braleTecData.mySigninData().continueSigninDay + 1 >= braleTecCommonData.maxContinueDay)
        {
            MenuManager.Instance.ShowCommonNews("恭喜你完成签到奖励，奖励信息已提交");
        }
        else
        {
            MenuManager.Instance.ShowCommonNews("签到成功");
        }
    }
}
