/*
 * Shows the player's friend level, progress toward the next level and a row of tixian items. On
 * each enable for a logged-in player it posts to userInfo and stores friend_level, friend_exp and
 * next_exp in braleTecShareData.myShareData. It then draws those values and initialises each
 * tixian item from two int lists indexed in parallel. GotoLsitWindow opens the list panel through
 * CanvasShareMgr._ins, and GotoShare calls AsMgr.shareToWx. Both log an event and play a click,
 * and without a login both open the authorization window instead.
 */
using SimpleJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Share_MainWindow : MonoBehaviour
{
    public Text lbLevel;
    public Text lbPressLevel;
    public Text lbPressExp;
    public Text lbDelExp;
    public Image lbPressTop;
    /// <summary>
    /// Indexed in parallel with tixianItemList; an item past the end of either list gets 999 for
    /// that value.
    /// </summary>
    public List<int> tixianLevel_List = new List<int>();
    public List<int> tixianNum_List = new List<int>();
    public List<GameObject> tixianItemList = new List<GameObject>();
    
    void Start()
    {
        
    }

  
    void Update()
    {
        
    }
    private void OnEnable()
    {
        if (braleTecData.checkHaveLogin())
        {
            // The reply only writes braleTecShareData. The request is synchronous, so UpdataData
            // below draws this reply.
            postUserInfo_Net();
        }
        UpdataData();
        // E.g. with 3 items and 2 levels, item 2 is initialised with level 999 and its own number
        // if one exists.
        for (int i=0;i< tixianItemList.Count;i++)
        {
            int tixianLevel = 999;
            if (i < tixianLevel_List.Count)
            {
                tixianLevel = tixianLevel_List[i];
            }
            int tixianNum = 999;
            if (i < tixianNum_List.Count)
            {
                tixianNum = tixianNum_List[i];
            }
            tixianItemList[i].GetComponent<ShareTixianItem>().InitData(tixianLevel,tixianNum);
            
        }
    }
 

    void postUserInfo_Net()
    {
        JsonObject postData = new JsonObject();
        postData.Add("openid", braleTecData.myUserInfo().openid);
        postData.Add("game", braleTecCommonData.myPlatformData.game);
        postData.Add("channel", "tt");
        postData.Add("os", braleTecCommonData.myPlatformData.os);
        // Only a code-0 reply changes myShareData; otherwise the values from the last successful
        // reply are drawn.
        NetMgr.post("userInfo", postData.ToString(), (jsonStr) =>
        {
            if (jsonStr != null && jsonStr != "")
            {
                var jsonObj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(jsonStr);
                if (jsonObj.GetInt("code") == 0)
                {
                    var jsonDataObj = jsonObj.GetJsonObject("data");
                    braleTecShareData.myShareData.Level = jsonDataObj.GetInt("friend_level");
                    braleTecShareData.myShareData.Exp = jsonDataObj.GetInt("friend_exp");
                    braleTecShareData.myShareData.NextExp = jsonDataObj.GetInt("next_exp");
                    
                }
            }
        }, null);
    }

    /// <summary>
    /// Reads only myShareData, so it redraws whatever values are stored there without making a
    /// request.
    /// </summary>
    public void UpdataData()
    {
        lbLevel.text = "" + braleTecShareData.myShareData.Level;
        lbPressLevel.text = "" + braleTecShareData.myShareData.Level + "级";
        lbPressExp.text = "友情值:" + braleTecShareData.myShareData.Exp + "/" + braleTecShareData.myShareData.NextExp;
        // Exp still needed: Exp 30 and NextExp 100 show 70.
        lbDelExp.text = "" + (braleTecShareData.myShareData.NextExp - braleTecShareData.myShareData.Exp);
        // Fill of the bar: Exp 30 of NextExp 100 gives 0.3; as float division, NextExp 0 gives
        // infinity or NaN instead of throwing.
        lbPressTop.fillAmount = (float)braleTecShareData.myShareData.Exp/ (float)braleTecShareData.myShareData.NextExp;
    }

    public void GotoLsitWindow()
    {
        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("fenxiang_liebiao_click", "1");
        }
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
        if (!braleTecData.checkHaveLogin())
        {
            MenuManager.Instance.authorizationWindow.SetActive(true);
            return;
        }
        // _ins is assigned in CanvasShareMgr.Awake, so a CanvasShareMgr must have awoken before
        // this runs.
        CanvasShareMgr._ins.listWindow.SetActive(true);
        

    }
    public void GotoShare()
    {
        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("fenxiang_yaoqing_click", "1");
        }
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
        if (!braleTecData.checkHaveLogin())
        {
            MenuManager.Instance.authorizationWindow.SetActive(true);
            return;
        }
        if (AsMgr.ins)
        {
           
            AsMgr.ins.shareToWx();
        }
    }
}
