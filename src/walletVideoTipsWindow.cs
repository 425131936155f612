/*
 * Shows how many video ads must be watched and how many have been, with colored counts in
 * lbDescribe.
 */
using UnityEngine;
using UnityEngine.UI;
public class walletVideoTipsWindow : MonoBehaviour
{
    public Text lbDescribe;
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void SetDescribe(int nowADNum, int MaxADNum) {
        // The required count comes first in the text and the current count second.
        lbDescribe.text = "需累积观看视频广告<color=#EB564F>"+ MaxADNum + "次</color>，当前次数<color=#EB564F>"+ nowADNum + "次</color>.";
    }
}
