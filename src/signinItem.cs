/*
 * Shows one sign-in day's reward and its state against the saved signinDay. Earlier days are
 * marked claimed and later days unmarked. The current day is marked claimed if isPass is nonzero,
 * and otherwise highlighted as selectable.
 */
using UnityEngine;
using UnityEngine.UI;


public class signinItem : MonoBehaviour
{
    public int day;

    //选中
    public GameObject chooseMask;

    //已领取
    public GameObject GetMask;

    //红包奖励
    public Text lbReward;


    public void switchMask(int reward)
    {
        chooseMask.SetActive(false);
        GetMask.SetActive(false);
        lbReward.text = "" + reward;
        if (day < braleTecData.mySigninData().signinDay)
        {
            GetMask.SetActive(true);
        }
        else if (day > braleTecData.mySigninData().signinDay)
        {
            GetMask.SetActive(false);
        }
        else
        {
            if (braleTecData.mySigninData().isPass != 0)
            {
                GetMask.SetActive(true);
            }
            else
            {
                chooseMask.SetActive(true);
            }
        }
    }
}
