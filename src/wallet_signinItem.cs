/*
 * One row of the wallet cash rule list: each time it is enabled it shows what rule id needs,
 * either a level to pass or login days with the current count. Signin completes today's sign-in,
 * behind a rewarded video when today() returns 2, then refreshes the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class wallet_signinItem : MonoBehaviour
{
    public int id;
    public Text lbDay;
    
    public GameObject BtnSignin;

    private int oldDay;
    private int nowDay;
    void Start()
    {
    }

    void Update()
    {
        
    }
    
    void OnEnable()
    {
        UpdataData();
    }

    private void UpdataData()
    {
        CashRuleData data = braleTecCashRuleData.GetData(id);
        // Levels up to showLevel - 1 count as passed, so at showLevel 5 a rule needing level 5
        // still shows the level text.
        if (data.level > braleTecData.showLevel - 1)
            lbDay.text = "需通关第<color=#EB564F>" + data.level + "</color>关";
        else
            lbDay.text = "需登录" + data.sign_day + "天 <color=#EB564F>(" + braleTecData.getMissonDay() + "/" + data.sign_day + ")</color>";

        BtnSignin.SetActive(false);
    }

    public void Signin()
    {
        if (braleTecSigninData.today() == 2)
        {
            if (AsMgr.ins)
                AsMgr.ins.showVideoAd(new CallBack(() =>
                {
                    braleTecSigninData.signinCompete();
                    UpdataData();
                    
                }), null);
        }
        else
        {
            braleTecSigninData.signinCompete();
            UpdataData();
        }
    }
}
