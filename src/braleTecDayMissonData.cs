/*
 * Keeps per-day activity counters for five kinds of action as a list saved as a JSON array under
 * its own PlayerPrefs key. The list index is the day number from 0, and the last entry is the
 * current day. addDay_MissonData counts into the last entry, DataUpdate appends a fresh entry, and
 * GetDay_MissonData reads any past day by index. Every change rewrites the whole array.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class braleTecDayMissonData : MonoBehaviour
{

    /// <summary>
    /// A fresh store starts with one entry, so day index 0 exists from the first launch.
    /// </summary>
    public static void loading_UserData()
    {
        if (PlayerPrefs.HasKey(dataUrl_DMD) && PlayerPrefs.GetString(dataUrl_DMD) != "")
        {
            myDayMissonDataList = readDay_MissonDatas();
        }
        else
        {
            myDayMissonDataList = new List<Day_MissonData> { new Day_MissonData() };
            writeDay_MissonDatas();
        }

    }


    private static List<Day_MissonData> readDay_MissonDatas()
    {

        List<Day_MissonData> dataList = new List<Day_MissonData>();
        // Expects a JSON array of objects, each carrying all five keys; unlike the main record,
        // none are checked before reading.
        foreach (var item in SimpleJson.SimpleJson.DeserializeObject<JsonArray>(PlayerPrefs.GetString(dataUrl_DMD)))
        {

            JsonObject json = item as JsonObject;
            Day_MissonData misson = new Day_MissonData();

            misson.fuli = json.GetInt("fuli");
            misson.shipin = json.GetInt("shipin");
            misson.tiaozhan = json.GetInt("tiaozhan");
            misson.zuanpan = json.GetInt("zuanpan");
            misson.linghongbao = json.GetInt("linghongbao");

            dataList.Add(misson);
        }
        return dataList;
    }

    private static void writeDay_MissonDatas()
    {

        JsonArray json = new JsonArray();
        foreach (Day_MissonData dayData in myDayMissonDataList)
        {

            JsonObject jsonData = new JsonObject();
            // Key order differs from the reader, which is harmless because objects are read by key
            // name.
            jsonData.Add("fuli", dayData.fuli);
            jsonData.Add("tiaozhan", dayData.tiaozhan);
            jsonData.Add("shipin", dayData.shipin);
            jsonData.Add("zuanpan", dayData.zuanpan);
            jsonData.Add("linghongbao", dayData.linghongbao);
            json.Add(jsonData);
        }

        string data = json.ToString();

        PlayerPrefs.SetString(dataUrl_DMD, data);

    }

    /// <summary>
    /// 更新数据
    /// </summary>
    public static void DataUpdate()
    {
        // Starts a new current day; earlier entries stay for lookups. From a fresh store, two
        // updates leave three entries, and counting then goes to index 2.
        myDayMissonDataList.Add(new Day_MissonData());
        writeDay_MissonDatas();
    }

    /// <summary>
    /// 更新当天广告次数,传入“tiaozhan ,shipin, zuanpan, fuli，linghongbao”表示：挑战结算成功的次数，视频完整播放的次数,获取钻盘次数、福利领取的次数,领红包的次数
    /// </summary>
    public static void addDay_MissonData(string type)
    {
        // Guards an empty list so the last-entry index below is valid.
        if (myDayMissonDataList.Count == 0)
        {
            myDayMissonDataList.Add(new Day_MissonData());
        }
        // An unrecognized type string counts nothing, but the array is still saved.
        switch (type)
        {
            case "tiaozhan":
                myDayMissonDataList[myDayMissonDataList.Count - 1].tiaozhan++;
                break;
            case "shipin":
                myDayMissonDataList[myDayMissonDataList.Count - 1].shipin++;
                break;
            case "zuanpan":
                myDayMissonDataList[myDayMissonDataList.Count - 1].zuanpan++;
                break;
            case "fuli":
                myDayMissonDataList[myDayMissonDataList.Count - 1].fuli++;
                break;
            case "linghongbao":
                myDayMissonDataList[myDayMissonDataList.Count - 1].linghongbao++;
                break;
        }
        writeDay_MissonDatas();
    }

    /// <summary>
    /// 获取某日的某类广告数,传入“num ,tiaozhan ,shipin, zuanpan,fuli，linghongbao”分别表示：天数，挑战结算成功的次数，视频完整播放的次数,获取钻盘次数、福利领取的次数、领红包的次数
    /// </summary>
    public static int GetDay_MissonData(int day, string type)
    {
        // day is a zero-based index and must not be negative; only the upper bound is checked, so
        // a day past the last entry returns 0.
        if (day < myDayMissonDataList.Count)
        {
            int count = 0;
            switch (type)
            {
                case "tiaozhan":
                    count = myDayMissonDataList[day].tiaozhan;
                    break;
                case "shipin":
                    count = myDayMissonDataList[day].shipin;
                    break;
                case "zuanpan":
                    count = myDayMissonDataList[day].zuanpan;
                    break;
                case "fuli":
                    count = myDayMissonDataList[day].fuli;
                    break;
                case "linghongbao":
                    count = myDayMissonDataList[day].linghongbao;
                    break;
            }

            return count;
        }
        return 0;
    }



    #region ******   变量   ******

    private static List<Day_MissonData> myDayMissonDataList = new List<Day_MissonData>();

    private static string dataUrl_DMD = "braleTec_QMPPL_UserData_DayMissonData";
    #endregion
}
