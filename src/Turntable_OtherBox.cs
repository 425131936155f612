using UnityEngine;
using UnityEngine.UI;

public class Turntable_OtherBox : MonoBehaviour
{
    //是否达成条件
    bool isCanComPlete;

    //id
    public int id;
    //转盘次数
    public int ProcessNum;
    //红包数量
    public float RewardNum;

    //红包数量
    public Text lbRewardNum;
    //转盘数量
    public Text lbProcessNum;

    //按钮状态
    public GameObject BGLight;
    //BG   红点
    public GameObject BGRedPoint;
    //领取状态
    public GameObject ImgPass;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //切换数据
    public void changeData()
    {
        // Unlocked once the spin count reaches this box's ProcessNum; ImgPass then shows whether
        // it was already claimed, and the red point whether it was not.
        isCanComPlete = braleTecData.Get_turnTable_ProcessNum() >= ProcessNum;
        lbRewardNum.text = RewardNum + "元";
        lbProcessNum.text = ProcessNum + "次";
        if(!isCanComPlete)
        {
            ImgPass.SetActive(false);
            BGLight.SetActive(false);
            BGRedPoint.SetActive(false);
        }
        else
        {
            BGLight.SetActive(true);
            BGRedPoint.SetActive(!braleTecData.isTurnTable_OtherBoxPass(id));
            ImgPass.SetActive(braleTecData.isTurnTable_OtherBoxPass(id));
        }
    }

    /// <summary>
    /// Pays only for an unlocked box that has not been claimed; it is marked claimed before paying
    /// so a repeat tap is turned away.
    /// </summary>
    public void passOtherBox()
    {
        if(!isCanComPlete)
        {
            return;
        }
        if (braleTecData.isTurnTable_OtherBoxPass(id))
        {
            return;
        }
        braleTecData.turnTable_OtherBoxComplete(id);
        //获取红包奖励
        float cashNum = braleTecData.saveLineCash(RewardNum);
        addCash(cashNum);
        // Refreshes the turntable so every box redraws its new state.
        MenuManager.Instance.changeTurnTable();
    }

    void addCash(float cashNum)
    {
        braleTecData.addCash(cashNum);
        walletData data = new walletData
        {
            cashNum = cashNum,
            type = "转盘宝箱"
        };
        System.DateTime currentTime = System.DateTime.Now;
        currentTime = currentTime.ToLocalTime();
        data.DataTime = currentTime.ToString();
        braleTecWalletData.addWalletData(data);
        braleTecCommonData.interactiveWalletData = data;
        MenuManager.Instance.cashWindow.SetActive(true);
    }
}
