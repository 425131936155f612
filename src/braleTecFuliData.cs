/*
 * Tracks welfare claims as a count of remaining uses (timeNum) plus a countdown (PlayTime), saved
 * as JSON under its own PlayerPrefs key. Callers check and spend uses, restart the countdown at
 * 600 and tick it down toward 0. DataUpdate refills the count. Every change rewrites the saved
 * object.
 */
using UnityEngine;
using SimpleJson;

public class braleTecFuliData : MonoBehaviour {

    public static void loading_UserData()
    {
        // An empty stored string is treated like a missing key and replaced by defaults.
        if (PlayerPrefs.HasKey(dataUrl_FLDD) && PlayerPrefs.GetString(dataUrl_FLDD) != "")
        {
            myFuliData = readFuliData();
        }
        else
        {
            myFuliData = new FuliData();
            writeFuliData();
        }
    }


    /// <summary>
    /// 更新数据
    /// </summary>
    public static void DataUpdate()
    {
        // Refills only when fewer than 3 uses remain, also clearing the countdown: 1 becomes 3
        // with the wait at 0, while 4 stays 4 and keeps its wait.
        if (myFuliData.timeNum < 3)
        {
            myFuliData.timeNum = 3;
            myFuliData.PlayTime = 0;
        }

        writeFuliData();
    }

    private static FuliData readFuliData()
    {
        FuliData fulidata = new FuliData();
        JsonObject json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(dataUrl_FLDD));
        // Both keys are read without checks.
        fulidata.timeNum = json.GetInt("timeNum");
        fulidata.PlayTime = json.GetFloat("PlayTime");
        return fulidata;
    }

    private static void writeFuliData()
    {
        JsonObject json = new JsonObject();
        json.Add("timeNum", myFuliData.timeNum);
        json.Add("PlayTime", myFuliData.PlayTime);
        string data = json.ToString();
        PlayerPrefs.SetString(dataUrl_FLDD, data);
    }
    /// <summary>
    /// 是否有福利领取次数
    /// </summary>
    /// <returns></returns>
    public static bool userFuliTime()
    {
        // Only tests for a remaining use; DelFuliTime is what spends it.
        if (myFuliData.timeNum > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 消除福利领取次数
    /// </summary>
    public static void DelFuliTime()
    {
        // At 0 nothing changes and nothing is saved.
        if (myFuliData.timeNum > 0)
        {
            myFuliData.timeNum--;
            writeFuliData();
        }
    }

    /// <summary>
    /// 获取福利领取次数
    /// </summary>
    public static int GetFuliTime()
    {
        return myFuliData.timeNum;
    }

    /// <summary>
    /// 重置福利领取等待时间
    /// </summary>
    public static void resetFuliWaitTime()
    {
        myFuliData.PlayTime = 600;
        writeFuliData();
    }

    /// <summary>
    /// 消除福利领取等待时间
    /// </summary>
    public static void delFuli_waitTime(float delNum)
    {
        // Subtracts the elapsed amount and clamps at 0, e.g. 5 remaining minus 8 gives 0, not -3.
        myFuliData.PlayTime -= delNum;
        if (myFuliData.PlayTime < 0)
        {
            myFuliData.PlayTime = 0;
        }
        writeFuliData();
    }

    /// <summary>
    /// 获取福利领取时间
    /// </summary>
    public static float GetFuli_waitTime()
    {
        return myFuliData.PlayTime;
    }



    #region ******   变量   ******
    private static FuliData myFuliData = new FuliData();
    private static string dataUrl_FLDD = "braleTec_QMPPL_UserData_fuliData";
    #endregion

}
