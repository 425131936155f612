/*
 * Tracks quick red-pack uses (timeNum) and a wait countdown (PlayTime) in a JSON object under its
 * own PlayerPrefs key. Spending a use restarts the countdown at 180, which callers tick down
 * toward 0. DataUpdate refills the uses.
 */
using UnityEngine;
using SimpleJson;

public class braleTecQuickRedPackData : MonoBehaviour {

    public static void loading_UserData()
    {
        if (PlayerPrefs.HasKey(dataUrl_QRPDD) && PlayerPrefs.GetString(dataUrl_QRPDD) != "")
        {
            myRedPackData = readQuickRedPackData();
        }
        else
        {
            myRedPackData = new QuickRedPackData();
            writeQuickRedPackData();
        }
    }

    private static QuickRedPackData readQuickRedPackData()
    {
        QuickRedPackData data = new QuickRedPackData();
        JsonObject json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(dataUrl_QRPDD));

        // Both keys are read without checks.
        data.timeNum = json.GetInt("timeNum");
        data.PlayTime = json.GetFloat("PlayTime");

        return data;
    }

    private static void writeQuickRedPackData()
    {
        JsonObject json = new JsonObject();
        json.Add("timeNum", myRedPackData.timeNum);
        json.Add("PlayTime", myRedPackData.PlayTime);
        string data = json.ToString();

        PlayerPrefs.SetString(dataUrl_QRPDD, data);
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    public static void DataUpdate()
    {

        // Refills to 5 only when fewer than 3 remain, also clearing the wait: 2 becomes 5, while 3
        // stays 3.
        if (myRedPackData.timeNum < 3)
        {
            myRedPackData.timeNum = 5;
            myRedPackData.PlayTime = 0;
        }

        writeQuickRedPackData();
    }

    /// <summary>
    /// 使用快速红包次数
    /// </summary>
    /// <returns></returns>
    public static bool userQuickRedPackTime()
    {
        // Spending a use restarts the 180 countdown; resetQuickRedPackTime already saves, and the
        // save after it writes the same state again.
        if (myRedPackData.timeNum > 0)
        {
            myRedPackData.timeNum--;
            resetQuickRedPackTime();
            writeQuickRedPackData();
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取领红包次数
    /// </summary>
    /// <returns></returns>
    public static int GetQuickRedPackTime()
    {
        return myRedPackData.timeNum;
    }

    /// <summary>
    /// 重置领红包时间
    /// </summary>
    public static void resetQuickRedPackTime()
    {

        myRedPackData.PlayTime = 180;
        writeQuickRedPackData();
    }

    /// <summary>
    /// 减少快速红包时间
    /// </summary>
    /// <param name="delNum"></param>
    public static void delQuickRedPack_waitTime(float delNum)
    {
        // Clamped at 0, e.g. 10 remaining minus 15 gives 0.
        myRedPackData.PlayTime -= delNum;
        if (myRedPackData.PlayTime < 0)
        {
            myRedPackData.PlayTime = 0;
        }
        writeQuickRedPackData();
    }

    public static float GetQuickRedPack_waitTime()
    {
        return myRedPackData.PlayTime;
    }

    #region ******   变量   ******

    private static string dataUrl_QRPDD = "braleTec_QMPPL_UserData_QuickRedPackData";
    private static QuickRedPackData myRedPackData = new QuickRedPackData();
	#endregion
}
