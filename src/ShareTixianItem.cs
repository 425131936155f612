/*
 * Drives one withdrawal row gated by share level. InitData stores the level and the amount in yuan
 * and sets the labels. The button first requires a login, then checks that myShareData.Level has
 * reached tiXianLevel. It then posts a signed gameCash request and turns the server reply into a
 * wallet entry or a notice.
 */
using SimpleJson;
using UnityEngine;
using UnityEngine.UI;

public class ShareTixianItem : MonoBehaviour
{
    private int tiXianLevel;
    private int tiXianNum;

    public Text lbLevel;
    public Text lbTixian;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InitData(int lv,int amount)
    {
        tiXianLevel = lv;
        tiXianNum = amount;

        lbLevel.text = tiXianLevel + "级";
        lbTixian.text = "提现" + tiXianNum + "元";
    }



    public void btnTixianEvent()
    {
        // A user who is not logged in gets the authorization window instead.
        if (!braleTecData.checkHaveLogin())
        {
            MenuManager.Instance.authorizationWindow.SetActive(true);
            return;
        }

        statTixian();
    }

    private void statTixian()
    {
        // Equal levels pass; only a row above the current share level is refused.
        if(tiXianLevel>braleTecShareData.myShareData.Level)
        {
            MenuManager.Instance.ShowCommonNews("再努力一下就能兑换了！");            
            return;
        }

        Post_Cash();
    }

    private void Post_Cash()
    {
        // The server amount is in cents: 5 yuan becomes 500.
        int serverAmount = tiXianNum * 100;
        JsonObject jsonData = new JsonObject();
        jsonData.Add("openid", braleTecData.myUserInfo().openid);
        jsonData.Add("game", braleTecCommonData.myPlatformData.game);
        jsonData.Add("channel", "tt");
        jsonData.Add("os", braleTecCommonData.myPlatformData.os);
        jsonData.Add("amount", serverAmount);
        // The MD5 signature covers amount, gameid (the "game" field), openid and the key, in that
        // order.
        string sign = NetMgr.GetMD5("amount=" + jsonData.GetInt("amount") + "&gameid=" + jsonData.GetString("game") + "&openid=" + jsonData.GetString("openid") + "&key=" + "YOUR_SIGN_KEY");
        jsonData.Add("sign", sign);

        NetMgr.post("gameCash", jsonData.ToString(), (serverData) =>
        {
            // A null or empty reply counts as a failure. Code 0 logs a "任务提现" wallet entry, and
            // -14 or -15 show the server's message. Any other code shows the real-name notice when
            // the message contains "V2", and the generic failure otherwise.
            if (serverData != null && serverData != "")
            {
                JsonObject resData = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(serverData);
                Debug.Log("##>>>>>>>" + "[nomalCash_code]:" + resData.GetInt("code") + " msg " + resData.GetString("msg"));
                if (resData.GetInt("code") == 0)
                {
                    walletData newWalletData = new walletData();
                    newWalletData.type = "任务提现";
                    System.DateTime now = System.DateTime.Now;
                    now = now.ToLocalTime();
                    newWalletData.DataTime = now.ToString();

                    braleTecWalletData.addWalletData(newWalletData);

                }
                else if (resData.GetInt("code") == -14 || resData.GetInt("code") == -15)
                {
                    MenuManager.Instance.ShowCommonNews(resData.GetString("msg"));
                }
                else
                {
                    if (resData.GetString("msg").Contains("V2"))
                    {
                        MenuManager.Instance.ShowCommonNews("微信未实名认证");
                    }
                    else
                    {
                        MenuManager.Instance.ShowCommonNews("提现失败！");
                    }
                }
            }
            else
            {
                MenuManager.Instance.ShowCommonNews("提现失败！");
            }
        });
    }
}
