/*
 * Shows the player's invite list and the counts of successful and unsuccessful invites. Each
 * enable posts to userInvite and, from a code-0 reply, stores success_num, un_success and the
 * list. It then writes the counts to two labels and fills Contect with one share_listItem per
 * invite. Rows are reused, instantiated from the Prefabs/shareItem resource when there are too
 * few, and hidden when there are too many.
 */
using SimpleJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShareListWindow : MonoBehaviour
{
    public List<invitationData> invitationList = new List<invitationData>();
    /// <summary>
    /// Kept between enables, so a failed reply leaves the previous counts on screen.
    /// </summary>
    int s_num = 0;
    int f_num = 0;
    public Text lb_s_ShareNum;
    public Text lb_f_ShareNum;
    public Transform Contect;
    void Start()
    {
        
    }

   
    void Update()
    {
        
    }
    private void OnEnable()
    {
        // Unlike CanvasShareMgr, this makes no login check itself; Share_MainWindow.GotoLsitWindow
        // checks the login before opening the list panel.
        Post_userInvite();
        // The request above is synchronous, so this draws the fields its reply has just
        // updated.
        UpdataData();
    }

    void Post_userInvite()
    {
        JsonObject postData = new JsonObject();
        postData.Add("openid", braleTecData.myUserInfo().openid);
        postData.Add("game", braleTecCommonData.myPlatformData.game);
        postData.Add("channel", "tt");
        postData.Add("os", braleTecCommonData.myPlatformData.os);
        NetMgr.post("userInvite", postData.ToString(), (jsonStr) =>
        {
            Debug.Log("@__postUserInfo_Net___" + jsonStr + "____" + postData.ToString());
            if (jsonStr != null && jsonStr != "")
            {
                var jsonObj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(jsonStr);
                if (jsonObj.GetInt("code") == 0)
                {
                    var jsonDataObj = jsonObj.GetJsonObject("data");
                    s_num = jsonDataObj.GetInt("success_num");
                    f_num = jsonDataObj.GetInt("un_success");
                    var list = jsonDataObj.GetJsonArray("list");
                    InitList(list);
                }
            }
        }, null);
    }


    void InitList(JsonArray listJson)
    {
        // Cleared only after a code-0 reply, so a failed request keeps the previous list.
        invitationList.Clear();
        foreach (JsonObject itme in listJson)
        {
            invitationData invitation = new invitationData();
            invitation.headurl = itme.GetString("headurl");
            invitation.nickname = itme.GetString("nickname");
            invitation.status = itme.GetInt("status");
            invitation.uuid = itme.GetString("uuid");
            invitationList.Add(invitation);
        }

    }

    void UpdataData()
    {
        lb_s_ShareNum.text = "" + s_num;
        lb_f_ShareNum.text = "" + f_num;
       
        switchContectData();
    }

    /// <summary>
    /// With 2 rows and 4 invites, rows 0 and 1 are refilled and 2 prefabs are added; with 4 rows
    /// and 1 invite, rows 1 to 3 are hidden.
    /// </summary>
    void switchContectData()
    {
        int childCount = Contect.childCount;
        int datacont = invitationList.Count;
        for (int i = 0; i < datacont; i++)
        {
            if (i < childCount)
            {
                Contect.GetChild(i).GetComponent<share_listItem>().setData(invitationList[i]);
                Contect.GetChild(i).gameObject.SetActive(true);
            }
            else
            {

                // New rows are created at the world origin, then parented and reset to zero local
                // position and unit scale.
                GameObject newItemObj = Instantiate(Resources.Load("Prefabs/shareItem", typeof(GameObject)), new Vector3(), Quaternion.identity) as GameObject;
                newItemObj.transform.SetParent(Contect);
                newItemObj.transform.localPosition = Vector3.zero;
                newItemObj.transform.localScale = Vector3.one;
                newItemObj.GetComponent<share_listItem>().setData(invitationList[i]);
            }
        }
        for (int i = datacont; i < childCount; i++)
        {
            Contect.GetChild(i).gameObject.SetActive(false);
        }
    }
}
