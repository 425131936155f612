/*
 * Prize wheel window run as a state machine. startTurn spends a ticket, or a rewarded video when
 * no ticket is left, and enters Start, where the wheel ramps up and spins. After _waitTime,
 * OnRandomClick draws a weighted prize and enters Prepared; after _minTime it switches to End and
 * eases toward EndAngle. Within one degree of the target it returns to None, raises the progress
 * count, pays the prize through endToReward, counts the zuanpan daily task and fires the OnFinish
 * handlers. changeTurnTable refreshes the ticket label, double tag and progress bar.
 */
using System;
using System.Collections.Generic;
using InitScriptName;
using UnityEngine;
using UnityEngine.UI;

public class turnTableWindow : MonoBehaviour
{
    public delegate void OnFinishCallback();

    public enum State 
    {
        None,
        Start,
        Prepared,
        End
    }
    
    
    private event OnFinishCallback OnFinish;
    /// <summary>
    /// Handlers accumulate with +=. Update fires all of them when the next spin ends and then
    /// clears them, so each registration runs once.
    /// </summary>
    public void SetOnFinishCallback(OnFinishCallback onFinish)
    {
        OnFinish += onFinish;
    }
    
    
    private State _state;
    public State CurState
    {
        get { return _state; }
        private set { _state = value; }
    }
    
    
    private float _endAngle;
    /// <summary>
    /// The setter turns any value into a negative target at least two full turns out: 90 becomes
    /// -810, and 405 wraps to 45 and becomes -765.
    /// </summary>
    public float EndAngle   //adjust the angle and make it negative for convenience
    {
        get { return _endAngle; }
        set
        {
            _endAngle = Mathf.Abs(value);
            print("End Angle: " + value);
            _endAngle %= 360;
            _endAngle = -_endAngle - 720;
        }
    }

    public Transform turnTable;

    //init
    private void OnEnable()
    {
        // Refreshes the ticket count, double tag and progress bar each time the window opens.
        changeTurnTable();
    }
    
    void Start()
    {
        CurState = State.None;
    }

    void Update()
    {
        if (CurState == State.None)
            return;

        // _time is reset only in OnStartClick, so each threshold counts from the spin's start: the
        // prize is drawn after 2 s and easing begins after 3 s.
        _time += Time.deltaTime;

        if (CurState == State.Start && _time > _waitTime)
            OnRandomClick();

        if (CurState == State.End)
        {
            float t = 2;
            
            // Each frame closes 2 × deltaTime of the remaining gap, about 3% at 60 fps, so the
            // wheel slows smoothly. Within 1 degree it counts as stopped.
            _tmpAngle = Mathf.Lerp(_tmpAngle, EndAngle, Time.deltaTime * t);
            turnTable.rotation = Quaternion.Euler(0, 0, _tmpAngle);

            if (Mathf.Abs(_tmpAngle - EndAngle) <= 1f)
            {
                // State goes back to None so startTurn and closeWindow work again. The progress
                // count rises before the bar is redrawn, and the prize is paid before the OnFinish
                // handlers run.
                CurState = State.None;

                braleTecData.add_turnTable_ProcessNum();
                changeTurnTable();
                endToReward();

                braleTecDayMissonData.addDay_MissonData("zuanpan");

                if(OnFinish != null){
                    OnFinish();
                    OnFinish = null;
                }

            }
        }
        else
        {
            // Runs in Start and Prepared. Speed ramps linearly over AcceleateTime: at 0.5 s the
            // factor is 0.5, which with velocity 3000 turns the wheel 1500 degrees per second, and
            // full speed comes at 1 s.
            _factor = _time / AcceleateTime;
            _factor = _factor > 1 ? 1 : _factor;
            turnTable.Rotate(Vector3.back, _factor * velocity * Time.deltaTime, Space.World);
        }

        // Checked after this frame's rotation. Easing starts from the current angle on the same
        // negative scale as EndAngle.
        if (CurState == State.Prepared && _time > _minTime)
        {
            CurState = State.End;
            _tmpAngle = GetCurClockwiseAngle();
        }
    }

    /// <summary>
    /// Maps eulerAngles.z in [0,360) into (-360,0]: z 300 gives -60, and z 0 gives 0.
    /// </summary>
    private float GetCurClockwiseAngle()
    {
        return -1 * (360 - turnTable.eulerAngles.z) % 360;
    }

    private readonly float AcceleateTime = 1f;
    private float _minTime = 3f;
    public float _waitTime = 2f;
    
    private float _tmpAngle;
    private float _time;
    private float _factor;

    public int velocity = 3000;

    private void OnStartClick()
    {
        CurState = State.Start;
        changeTurnTable();
        _time = 0;
    }

    private void OnStopClick()
    {
        CurState = State.Prepared;
    }

    public List<Turntable_OtherBox> otherBoxes = new List<Turntable_OtherBox>();
    public List<float> fillAmountNums = new List<float>();
    
    /// <summary>
    /// The first pass sums the weights and the second walks a running total until it passes r. With
    /// weights 10, 20 and 30, r = 25 stops at index 1. While double is set, entry 9001 is skipped
    /// in both passes, so it cannot be drawn again.
    /// </summary>
    private void OnRandomClick()
    {
        float weightSum = 0;
        List<turnTableRewardData> dataList = Sy_JsonData.GetTurnTableRewardDataList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if (braleTecData.Get_turnTable_Double() && dataList[i].id == 9001)
                continue;
            
            weightSum += dataList[i].weight;
        }
        
        float r = UnityEngine.Random.Range(0f, weightSum);

        weightSum = 0;
        
        int pickedIndex = 0;
        for (int i = 0; i < dataList.Count; i++)
        {
            if (braleTecData.Get_turnTable_Double() && dataList[i].id == 9001)
                continue;
             
            weightSum += dataList[i].weight;
            if (weightSum > r)
            {
                pickedIndex = i;
                break;
            }
        }

        endTurnData = dataList[pickedIndex];
        
        // pickedIndex counts positions in the full list, skipped entries included, at 45 degrees
        // per slot: index 3 gives 135, stored as -855.
        EndAngle = pickedIndex * 45;
        
        CurState = State.Prepared;
    }

    private turnTableRewardData endTurnData;
    
    public void startTurn()
    {
        if (CurState != State.None)
            return;
        
        // A ticket starts the spin at once when use_turnTable_QuanNum returns true. Otherwise, if
        // ad uses remain, a rewarded video starts the spin in its callback and spends one ad use.
        if (braleTecData.use_turnTable_QuanNum())
        {
            OnStartClick();
        }
        else
        {
            if (braleTecData.get_Turntable_AdProcess() > 0)
            {
                if (AsMgr.ins)
                {
                    AsMgr.ins.statisticalYMEvents("video_zuanpan_click", "1");
                    braleTecCommonData.video_Type = "zhuanpan";
                    braleTecCommonData.video_Type_cn = "转盘";
                    AsMgr.ins.showVideoAd(new CallBack(()=> { OnStartClick(); AsMgr.ins.statisticalYMEvents("video_zuanpan_success", "1"); braleTecData.del_Turntable_AdProcess(); }), null);
                }
            }
            else
                MenuManager.Instance.ShowCommonNews("今天次数用完，请明天再来");
        }
        
        // Runs on every branch, so the ticket label shows the count after spending.
        changeTurnTable();
    }

    /// <summary>
    /// Uses the same ad check as startTurn, but the video adds a ticket instead of spinning.
    /// </summary>
    public void AddQuan()
    {
        if (braleTecData.get_Turntable_AdProcess() > 0)
        {
            if (AsMgr.ins)
                AsMgr.ins.statisticalYMEvents("video_zuanpan_click", "1");
            braleTecCommonData.video_Type = "zhuanpan";
            braleTecCommonData.video_Type_cn = "转盘";
            if (AsMgr.ins)
                AsMgr.ins.showVideoAd(new CallBack(()=>{ braleTecData.add_turnTable_QuanNum(); braleTecData.del_Turntable_AdProcess(); changeTurnTable(); AsMgr.ins.statisticalYMEvents("video_zuanpan_success", "1"); }), null);
        }
        else
            MenuManager.Instance.ShowCommonNews("今天次数用完，请明天再来");
    }

    public Text lbQuanNum;
    public GameObject doubleTips;
    public Image barProgress;
    
    /// <summary>
    /// Each box has a ProcessNum threshold, and fillAmountNums holds the bar fill at the same
    /// index, so the two lists must line up and at least one box must exist. outProcessNums counts
    /// thresholds already passed and picks the segment. With thresholds 5, 10, 20 and fills 0.2,
    /// 0.5, 1, a count of 3 gives 3/5 × 0.2 = 0.12, a count of 7 gives 0.35, and a count of 21
    /// passes all three and gives 1.
    /// </summary>
    public void changeTurnTable()
    {
        lbQuanNum.text = "转盘券X" + braleTecData.turnTable_QuanNum();
        
        doubleTips.SetActive(braleTecData.Get_turnTable_Double());

        int outProcessNums = 0;
        for (int i = 0; i < otherBoxes.Count; i++)
        {
            otherBoxes[i].changeData();
            if(braleTecData.Get_turnTable_ProcessNum() > otherBoxes[i].ProcessNum)
                outProcessNums++;
        }

        if (outProcessNums == 0)
            barProgress.fillAmount = (float)braleTecData.Get_turnTable_ProcessNum() / otherBoxes[outProcessNums].ProcessNum * fillAmountNums[outProcessNums];
        else
        {
            if (outProcessNums < fillAmountNums.Count)
            {
                float fillTmp = (float)braleTecData.Get_turnTable_ProcessNum() / otherBoxes[outProcessNums].ProcessNum * fillAmountNums[outProcessNums];
                // The bar never drops below the previous mark: with thresholds 5 and 50 and fills
                // 0.2 and 0.5, a count of 6 computes 0.06 and is raised to 0.2.
                if(fillTmp < fillAmountNums[outProcessNums - 1])
                    fillTmp = fillAmountNums[outProcessNums - 1];
                
                barProgress.fillAmount = fillTmp;
            }
            else
                barProgress.fillAmount = 1;
        }
    }
    
    /// <summary>
    /// Pays the prize drawn for this spin. When the double flag is set, it doubles the lives, cash
    /// or boosters and is cleared by the prize that uses it; id 9001 sets it. An unknown id pays
    /// nothing. endTurnData is cleared at the end, so a second call pays nothing.
    /// </summary>
    private void endToReward()
    {
        if (endTurnData == null)
            return;

        int id = endTurnData.id;
        switch (id)
        {
            case 1001:
            {
                    int lifeNum = 1;
                    if (braleTecData.Get_turnTable_Double())
                    {
                        lifeNum *= 2;
                        braleTecData.set_turnTable_Double(false);
                    }
                    
                    InitScriptName.InitScript.Instance.AddLife(lifeNum);
                    MenuManager.Instance.showReward(0);
            }
                break;
            case 1002:
            {
                    int lifeNum = 2;
                    if (braleTecData.Get_turnTable_Double())
                    {
                        lifeNum *= 2;
                        braleTecData.set_turnTable_Double(false);
                    }
                    
                    InitScriptName.InitScript.Instance.AddLife(lifeNum);
                    MenuManager.Instance.showReward(1);
            }
                break;
            case 1003:
            {
                    int lifeNum = 3;
                    if (braleTecData.Get_turnTable_Double())
                    {
                        lifeNum *= 2;
                        braleTecData.set_turnTable_Double(false);
                    }
                    
                    InitScriptName.InitScript.Instance.AddLife(lifeNum);
                    MenuManager.Instance.showReward(2);
            }
                break;
            case 2001:
            {
                    // Id 2001 pays 0.3 of calculation_TurnTable_Cash(false), and 2002 pays
                    // calculation_TurnTable_Cash(true) in full. Both pass through saveLineCash
                    // before being credited.
                    float cash = braleTecData.calculation_TurnTable_Cash(false) * 0.3f;
                    if (braleTecData.Get_turnTable_Double())
                    {
                        cash *= 2;
                        braleTecData.set_turnTable_Double(false);
                    }

                    float savedCash = braleTecData.saveLineCash(cash);
                    addCash(savedCash);
            }
                break;
            case 2002:
            {
                    float cash = braleTecData.calculation_TurnTable_Cash(true);
                    if (braleTecData.Get_turnTable_Double())
                    {
                        cash *= 2;
                        braleTecData.set_turnTable_Double(false);
                    }
                    
                    float savedCash = braleTecData.saveLineCash(cash);
                    addCash(savedCash);
            }
                break;
            case 4001:
            {
                    int boostNum = 1;
                    if (braleTecData.Get_turnTable_Double())
                    {
                        boostNum *= 2;
                        braleTecData.set_turnTable_Double(false);
                    }
                    
                    braleTecData.addBoostNum(0, boostNum);
                    MenuManager.Instance.showReward(3);
            }
                break;
            case 4002:
            {
                    int boostNum = 1;
                    if (braleTecData.Get_turnTable_Double())
                    {
                        boostNum *= 2;
                        braleTecData.set_turnTable_Double(false);
                    }
                    
                    braleTecData.addBoostNum(1, boostNum);
                    MenuManager.Instance.showReward(4);
            }
                break;
            case 9001:
            {
                braleTecData.set_turnTable_Double(true);
                MenuManager.Instance.showReward(5);
            }
                break;
            default:
                break;
        }
        
        changeTurnTable();
        endTurnData = null;
    }

    /// <summary>
    /// The wallet entry is set as interactiveWalletData before the cash window opens.
    /// </summary>
    private void addCash(float cashNum)
    {
        braleTecData.addCash(cashNum);
                
        walletData data = new walletData();
        data.cashNum = cashNum;
        data.type = "转盘红包";
        DateTime dn = DateTime.Now;
        dn = dn.ToLocalTime();
        data.DataTime = dn.ToString();
        braleTecWalletData.addWalletData(data);
        braleTecCommonData.interactiveWalletData = data;
        MenuManager.Instance.cashWindow.SetActive(true);
    }
    
    
    
    
    /// <summary>
    /// Ignored unless the state is None, so the window stays open until the spin has paid out.
    /// </summary>
    public void closeWindow()
    {
        if (CurState != State.None)
            return;
        
        this.gameObject.SetActive(false);
    }

}
