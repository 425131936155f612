/*
 * Remembers in PlayerPrefs which invitation uuids have already been announced, so that
 * checkShow_ShareNews reports only new ones. loading_Data reads the saved record, or creates and
 * saves an empty one. The record is JSON of the form {"showList":[{"key":uuid,"Value":status}]},
 * written by writeUserData and parsed by readUserData with the same field names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJson;

public class braleTecShareData : MonoBehaviour
{
    /// <summary>
    /// Holds the share level that ShareTixianItem checks; nothing in this class fills it.
    /// </summary>
    public static shareData myShareData = new shareData();
    private static showInvitationData myShowData = new showInvitationData();

    /// <summary>
    /// Filled by each checkShow_ShareNews call with only the entries that were new in that call.
    /// </summary>
    public static List<invitationData> tmpShowList = new List<invitationData>();

    private static string dataUrl = "braleTec_PPL_ShareData";
    /// <summary>
    /// 加载存储数据
    /// </summary>
    public static void loading_Data()
    {
        // A missing or empty stored string starts an empty record and saves it at once, so the key
        // exists afterwards.
        if (PlayerPrefs.HasKey(dataUrl) && PlayerPrefs.GetString(dataUrl) != "")
        {
            myShowData = readUserData();
        }
        else
        {
            myShowData = new showInvitationData();
            writeUserData();
        }

    }
    /// <summary>
    /// 读取UserData
    /// </summary>
    private static showInvitationData readUserData()
    {
        showInvitationData savedData = new showInvitationData();

        JsonObject dataConfig = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(dataUrl));

        Dictionary<string, int> showList = new Dictionary<string, int>();
        if (dataConfig.ContainsKey("showList"))
        {
            JsonArray dataList = dataConfig.GetJsonArray("showList");

            foreach (var item in dataList)
            {
                JsonObject tempData = item as JsonObject;
                string key = tempData.GetString("key");
                int value = tempData.GetInt("Value");

                // Dictionary.Add throws if the stored list repeats a key.
                showList.Add(key, value);
            }

            // Without a showList field the result keeps its empty dictionary.
            savedData.showList = showList;
        }

        return savedData;
    }

    /// <summary>
    /// 写入数据
    /// </summary>
    private static void writeUserData()
    {
        JsonObject userDataJsonObject = new JsonObject();
        JsonArray dataListConfig = new JsonArray();

        foreach (string key in myShowData.showList.Keys)
        {
            JsonObject tempData = new JsonObject();
            tempData.Add("key", key);
            tempData.Add("Value", myShowData.showList[key]);
            dataListConfig.Add(tempData);
        }


        userDataJsonObject.Add("showList", dataListConfig);

        PlayerPrefs.SetString(dataUrl, userDataJsonObject.ToString());
    }

    /// <summary>
    /// Only the stored copy is deleted; myShowData in memory stays as it is until loading_Data runs
    /// again.
    /// </summary>
    public static void clearData()
    {
        PlayerPrefs.DeleteKey(dataUrl);
    }


    /// <summary>
    /// 检测是否有邀请成功的
    /// </summary>
    /// <returns></returns>
    public static bool checkShow_ShareNews(List<invitationData> data)
    {
        // Each uuid is announced once: new ones are recorded with their status and added to
        // tmpShowList, and later status changes for known uuids are ignored. A uuid repeated
        // within one list is skipped after its first Add. The record is saved only when something
        // new arrived.
        tmpShowList.Clear();

        for (int i=0;i<data.Count;i++)
        {
            if(!myShowData.showList.ContainsKey(data[i].uuid))
            {
                myShowData.showList.Add(data[i].uuid, data[i].status);
                tmpShowList.Add(data[i]);
            }
        }

        if(tmpShowList.Count>0)
        {
            writeUserData();
            return true;
        }

        return false;
    }
}

public class showInvitationData
{
    public Dictionary<string, int> showList = new Dictionary<string, int>();
}

public class shareData
{
    public int Level;
    public int Exp;
    public int NextExp;

}

public class invitationData
{
    public string uuid;
    public string nickname;
    public string headurl;
    public int status;
}
