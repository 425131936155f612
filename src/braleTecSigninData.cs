/*
 * Keeps a multi-day check-in track: the current Day (starting at 1), videos watched toward today's
 * check-in, and whether today is completed. The state is saved as JSON under its own PlayerPrefs
 * key. AddSigninVideoNum and signinCompete record progress. DataUpdate resets video progress and
 * decides whether the track moves on to the next day.
 */
using UnityEngine;
using SimpleJson;

public class braleTecSigninData : MonoBehaviour
{

    public static void loading_Data()
    {
        if (PlayerPrefs.HasKey(dataUrl) && PlayerPrefs.GetString(dataUrl) != "")
        {
            myData = readData();
        }
        else
        {
            myData = new SigninData();
            writeData();
        }
    }

    private static SigninData readData()
    {
        SigninData data = new SigninData();

        JsonObject json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(dataUrl));

        // Each key is optional. MaxVideoNum and MaxDay are never saved, so they always come from
        // the SigninData initializers (15 and 15).
        if (json.ContainsKey("Day"))
        {
            data.Day = json.GetInt("Day");
        }

        if (json.ContainsKey("VideoNum"))
        {
            data.VideoNum = json.GetInt("VideoNum");
        }

        if (json.ContainsKey("IsPass"))
        {
            data.IsPass = json.GetInt("IsPass");
        }
        return data;
    }

    private static void writeData()
    {
        JsonObject json = new JsonObject();
        json.Add("Day", myData.Day);
        json.Add("VideoNum", myData.VideoNum);
        json.Add("IsPass", myData.IsPass);
        string data = json.ToString();
        PlayerPrefs.SetString(dataUrl, data);
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    public static void DataUpdate()
    {
        // The video count resets every time this runs, whether or not the day completed.
        myData.VideoNum = 0;

        // The day moves on only after a completed check-in, and only while Day is below MaxDay.
        if (myData.IsPass == 1)
        {
            if (myData.Day < myData.MaxDay)
            {
                // Gate days 2, 5 and 15 also need braleTecTixianData.getMyTixianData(0, 1 or 2) to
                // be above 0. Example: Day 2 completed but the getter returns 0, so Day stays 2
                // and IsPass stays 1 until a later update finds it above 0.
                if (myData.Day == day1)
                {
                    if (braleTecTixianData.getMyTixianData(0) > 0)
                    {
                        myData.Day = myData.Day + 1;
                        myData.IsPass = 0;
                    }
                }
                else if (myData.Day == day2)
                {
                    if (braleTecTixianData.getMyTixianData(1) > 0)
                    {
                        myData.Day = myData.Day + 1;
                        myData.IsPass = 0;
                    }
                }
                else if (myData.Day == day3)
                {
                    if (braleTecTixianData.getMyTixianData(2) > 0)
                    {
                        myData.Day = myData.Day + 1;
                        myData.IsPass = 0;
                    }
                }
                else
                {
                    // Any other completed day advances directly, e.g. Day 3 becomes Day 4 with
                    // IsPass cleared.
                    myData.Day = myData.Day + 1;
                    myData.IsPass = 0;

                }
            }

            // Saving happens only in this branch; when IsPass is 0, the VideoNum reset stays in
            // memory until another writeData.
            writeData();
        }
        Debug.Log("@@DataUpdate =" + myData.VideoNum);

    }

    /// <summary>
    /// 添加签到
    /// </summary>
    public static void AddSigninVideoNum()
    {
        myData.VideoNum++;
        // Video progress is capped at MaxVideoNum, so extra views past 15 are not counted.
        if (myData.VideoNum >= myData.MaxVideoNum)
        {
            myData.VideoNum = myData.MaxVideoNum;
        }

        // Event names embed the day, e.g. "daka_day3_rate", with the capped count as the value.
        if (AsMgr.ins != null)
            AsMgr.ins.statisticalYMEvents("daka_day" + myData.Day + "_rate", myData.VideoNum + "");

        writeData();

    }

    /// <summary>
    /// 看今日日期
    /// </summary>
    public static int today()
    {
        return myData.Day;
    }

    /// <summary>
    /// 显示红点的逻辑
    /// </summary>
    public static bool showRedPoint()
    {
        //是否满足条件
        if (myData.VideoNum >= myData.MaxVideoNum)
        {
            // The red point shows once today's video target is met.
            return true;
        }

        return false;
    }

    /// <summary>
    /// 新手签到完成
    /// </summary>
    public static bool signinCompete()
    {
        // Always returns true after marking today complete.
        myData.IsPass = 1;
        writeData();
        return true;
    }

    /// <summary>
    /// 用来判断是否签到过的逻辑
    /// </summary>
    /// <returns></returns>
    public static bool isPass()
    {
        if (myData.IsPass == 0)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// 用来显示播放进度
    /// </summary>
    /// <returns></returns>
    public static string lbProressTips()
    {
        // Progress text such as "3/15".
        return myData.VideoNum + "/" + myData.MaxVideoNum;
    }

    /// <summary>
    /// 获取签到次数（第几天签到）
    /// </summary>
    /// <returns></returns>
    public static int signinDay()
    {
        return myData.Day;
    }

    #region ******   变量   ******

    private static string dataUrl = "braleTec_QMPPL_SigninData";

    private static SigninData myData = new SigninData();


    /// <summary>
    /// Days whose advance is gated on braleTecTixianData, checked in DataUpdate as indexes 0, 1 and
    /// 2.
    /// </summary>
    public static int day1 = 2;
    public static int day2 = 5;
    public static int day3 = 15;


    #endregion

    /// <summary>
    /// Plain state holder for this store; only VideoNum, IsPass and Day are saved.
    /// </summary>
    private class SigninData
    {
        public int VideoNum;
        public int IsPass;
        public int Day = 1;
        public int MaxVideoNum = 15;
        public int MaxDay = 15;
    }

}
