/*
 * Keeps the player's saved progress in one static userData record (cash, guide step, task
 * progress, sign-in and turntable state, item counts and user info), stored as JSON under a single
 * PlayerPrefs key, with level numbers kept apart in two PlayerPrefs ints. loading_UserData reads
 * or creates that record and then calls each companion store's own loader. DataUpdate rolls
 * day-based counters forward, saves, and then calls the companion stores' DataUpdate methods.
 * Almost every mutator changes myData and then calls writeUserData, which rebuilds and overwrites
 * the whole JSON snapshot. Because of this, readUserData and writeUserData must agree on every key
 * name.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;
using System.Text;
using System.Security.Cryptography;
using System;

public class braleTecData : MonoBehaviour {

    /// <summary>
    /// Must run before any other method here or in the companion stores reads state. It loads or
    /// creates the main record first, then each companion store in turn. On a first run the default
    /// record is written at once, so the PlayerPrefs key exists afterward.
    /// </summary>
    public static void loading_UserData()
    {
        // First launch: both level keys start at 1, and showLevel keeps its field initializer of
        // 1.
        if (!PlayerPrefs.HasKey("QMPPL_OpenLevel"))
        {
            PlayerPrefs.SetInt("QMPPL_OpenLevel", 1);
            PlayerPrefs.SetInt("QMPPL_ShowLevel", 1);
        }
        else
        {
            // After these two reads showLevel holds the saved QMPPL_ShowLevel value; the open
            // level is not kept in any field.
            showLevel = PlayerPrefs.GetInt("QMPPL_OpenLevel");
            showLevel = PlayerPrefs.GetInt("QMPPL_ShowLevel");
        }

        // An empty stored string counts as absent, so a blank save is replaced by a default record
        // instead of being parsed.
        if (PlayerPrefs.HasKey(dataUrl) && PlayerPrefs.GetString(dataUrl) != "")
        {
            myData = readUserData();
        }
        else
        {
            myData = new userData();
            writeUserData();
        }

        braleTecQuickRedPackData.loading_UserData();
        braleTecDayMissonData.loading_UserData();
        braleTecWalletData.loading_UserData();
        braleTecTixianData.loading_UserData();
        braleTecFuliData.loading_UserData();
        BraleTecWorkData.loading_WorkData();
        braleTecShareData.loading_Data();
        braleTecSigninData.loading_Data();

        BraleTecADData.loading_UserData();

        braleTecCashRuleData.loading_UserData();

    }

    /// <summary>
    /// 更新数据
    /// </summary>
    public static void DataUpdate()
    {
        // ToShortDateString formats in the current culture, so the stored text follows the
        // device's date format.
        myData.NowData = System.DateTime.Now.ToShortDateString();

        // missonDay counts rollovers from 0; getMissonDay reports it one-based.
        myData.missonDay = myData.missonDay + 1;

        // A sign-in flagged by signinCompelet since the last update counts as one more sign-in
        // day, and the flag clears for the new day.
        if (myData.mysigninData.isPass != 0)
        {
            myData.mysigninData.signinDay = myData.mysigninData.signinDay+1;
            myData.mysigninData.isPass = 0;
        }

        // If the continuous sign-in was done, the streak grows by one and is held at
        // maxContinueDay once it reaches it.
        if (myData.mysigninData.isContinuePass != 0)
        {   //连续签到页面

            myData.mysigninData.continueSigninDay = myData.mysigninData.continueSigninDay+1;
            myData.mysigninData.isContinuePass = 0;

            if (myData.mysigninData.continueSigninDay >= braleTecCommonData.maxContinueDay)
            {
                myData.mysigninData.continueSigninDay = braleTecCommonData.maxContinueDay;
            }

        }
        else
        {
            // A missed day resets the streak to 0, but a streak already at maxContinueDay is kept.
            // If maxContinueDay were 7: streak 4 with no sign-in becomes 0, while streak 7 stays
            // 7.
            if (myData.mysigninData.continueSigninDay < braleTecCommonData.maxContinueDay)
                myData.mysigninData.continueSigninDay = 0;
            myData.mysigninData.isContinuePass = 0;  
        }

        // Turntable tickets are topped up to at least 2; a larger balance carries over unchanged.
        if(myData.myTurnTableData.QuanNum < 2)
        {
            myData.myTurnTableData.QuanNum = 2;
        }

        // The turntable ad countdown restarts at 10; del_Turntable_AdProcess counts it down toward
        // 0.
        myData.myTurnTableData.AdProcess = 10;

        myData.everyDay_VideoAD = 0;

        // The main record is saved before the companion stores roll over, and each of them writes
        // its own key.
        writeUserData();

        braleTecQuickRedPackData.DataUpdate();
        braleTecDayMissonData.DataUpdate();
        braleTecFuliData.DataUpdate();
        BraleTecWorkData.DataUpdate();
        braleTecSigninData.DataUpdate();

        BraleTecADData.DataUpdate();

    }

    /// <summary>
    /// 当前手段信息
    /// </summary>
    /// <returns></returns>
    public static UserInfo myUserInfo()
    {
        return myData.myUserInfo;
    }

    public static void saveUserInfo(UserInfo data)
    {
        // Replaces the user info and persists the whole record, not just this part.
        myData.myUserInfo = data;
        writeUserData();
    }
    //检查是否已经登录，黏性文章版
    public static bool checkHaveLogin()
    {
        // An empty openid is taken to mean no login has been recorded.
        if(myData.myUserInfo.openid == "")
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 等级增加
    /// </summary>
    public static void levelUp()
    {
        // The show level grows without limit, while the open level wraps within 1..maxLevel. With
        // maxLevel 100: showLevel 100 gives (99 % 100) + 1 = 100, and showLevel 101 gives (100 %
        // 100) + 1 = 1.
        showLevel++;
        PlayerPrefs.SetInt("QMPPL_OpenLevel", (showLevel - 1) % maxLevel + 1);

        PlayerPrefs.SetInt("QMPPL_ShowLevel", showLevel);
    }

    /// <summary>
    /// 获取现金数量
    /// </summary>
    /// <returns></returns>
    public static float getCash()
    {
        // Returns 0 instead of throwing when no record is held.
        if (myData == null)
        {
            return 0;
        }
        return myData.cash;
    }

    /// <summary>
    /// 增加现金
    /// </summary>
    /// <param name="amount"></param>
    public static void addCash(float amount)
    {
        if (myData == null)
        {
            return;
        }
        myData.cash = myData.cash + amount;
        // Rounds to three decimals after each add, e.g. 1.2 + 0.0456 = 1.2456 becomes 1.246.
        myData.cash = (float)Math.Round(myData.cash, 3);
        // cashPower is private and every assignment in this class sets it to 1.
        cashPower = 1;
        writeUserData();
     }

    /// <summary>
    /// 返回当前倍率
    /// </summary>
    /// <returns></returns>
    public static int getCashPower()
    {
        // Because of that, this returns 1.
        return cashPower;
    }

    /// <summary>
    /// 减少现金 提现界面会用
    /// </summary>
    /// <param name="amount"></param>
    public static void tixianCash(float amount)
    {
        if (myData == null)
        {
            return;
        }
        // Nothing here bounds the result, so the caller decides whether amount fits within
        // getCash(). Unlike addCash, the result is not rounded.
        myData.cash = myData.cash - amount;
        writeUserData();
      
     }

    /// <summary>
    /// 计算倍率
    /// </summary>
    /// <returns></returns>
    public static float calculationCash()
    {

        if (myData == null)
        {
            return 0;
        }

        // Picks a whole percentage from 70 to 100 inclusive and scales it, so the ratio is 0.70 to
        // 1.00 in steps of 0.01; e.g. a roll of 85 gives 0.85.
        float ratio = ((float)range_saveMax(70, 100))/100;
        cashPower = 1;
        return ratio;
    }

    //  求取一个范围介质
    private static int range_saveMax(int min, int max)
    {

        // The int overload of UnityEngine.Random.Range excludes its upper bound, so passing max+1
        // makes max reachable: (70, 100) yields 70..100.
        return (UnityEngine.Random.Range(min,max+1));

    }


    /// <summary>
    /// 红线现金  返现了现金
    /// </summary>
    public static float saveLineCash(float number)
    {
        if(myData == null)
        {
            return 0;
        }

        // Returns number unchanged once a record is held, and 0 when myData is null.
        return number;//返回现金
    }

    /// <summary>
    /// 添加新手引导步骤
    /// </summary>
    public static void addNewPlayerGuide()
    {
        // The guide step is a plain counter; each call advances it by one step and saves.
        myData.newPlayerGuide++;
        writeUserData();
    }


    /// <summary>
    /// 获取新手引导的步骤
    /// </summary>
    /// <returns></returns>
    public static int getNewPlayerGuide()
    {
        // While isBraletecCheck is set, the step is forced to 999999 in memory. This call does not
        // save it, but the next writeUserData from any mutator persists it.
        if (braleTecCommonData.isBraletecCheck)
        {
            myData.newPlayerGuide = 999999;
        }
        return myData.newPlayerGuide;
    }

    /// <summary>
    /// 获取领红包天数
    /// </summary>
    /// <returns></returns>
    public static int getMissonDay()
    {
        // One-based day: a stored missonDay of 0 is reported as day 1.
        return myData.missonDay+1;
    }

    /// <summary>
    /// 添加红包领取进度
    /// </summary>
    /// <param name="amount"></param>
    public static void addMissonSpeed(int amount)
    {
        // Progress only accumulates here. This method has no null guard, unlike getMissonSpeed.
        myData.missonSpeed = myData.missonSpeed + amount;
        
        // The new running total is passed to statisticalYMEvents only when AsMgr.ins exists, so
        // the progress still updates without it.
        if(AsMgr.ins!=null)
            AsMgr.ins.statisticalYMEvents("haoli_jindu", myData.missonSpeed.ToString());
       

        // Each reward flag flips to 1 the first time progress reaches its threshold, and nothing
        // in this class sets it back to 0. If missonProgress_Pass1 were 50, progress 48 plus 5
        // gives 53 and sets flag 1.
        if (myData.isPassTixianMisson_1 == 0 && myData.missonSpeed >= braleTecCommonData.missonProgress_Pass1)
        {
            myData.isPassTixianMisson_1 = 1;
        }

        if (myData.isPassTixianMisson_2 == 0 && myData.missonSpeed >= braleTecCommonData.missonProgress_Pass2)
        {
            myData.isPassTixianMisson_2 = 1;
        }

        writeUserData();
    }

    public static void ADD_EveryDay_VideoAD()
    {
        // The per-day video count resets to 0 in DataUpdate.
        myData.everyDay_VideoAD = myData.everyDay_VideoAD + 1;

        if (AsMgr.ins != null)
            AsMgr.ins.statisticalYMEvents("guanggao_time", myData.everyDay_VideoAD.ToString());

        writeUserData();
    }
    /// <summary>
    /// 获取红包领取进度
    /// </summary>
    public static int getMissonSpeed()
    {
        if (myData == null)
        {
            return 0;
        }
        return myData.missonSpeed;
    }

    /// <summary>
    /// 返回提现界面红包1,2是否可以领取
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static int getMissonPass(int id)
    {
        // Ids other than 1 and 2 report 0, the same as a reward not yet reached.
        if (id == 1)
        {
            return myData.isPassTixianMisson_1;
        }
        else if (id == 2)
        {
            return myData.isPassTixianMisson_2;
        }
        return 0;
    }

    /// <summary>
    /// 任务完成，记录任务是否完成 day第几日 order第几子任务
    /// </summary>
    public static void MissonCompelet(int day, int order)
    {
        // Completions are a set keyed by (day, order): a pair already recorded returns early,
        // before the event is reported or anything is saved.
        bool isHaveData = false;
        foreach (missonPassData data in myData.myPassData)
        {
            if (data.day == day && order == data.order)
            {
                isHaveData = true;
                break;
            }
        }

        if (isHaveData)
        {
            return;
        }

        if (AsMgr.ins != null)
            AsMgr.ins.statisticalYMEvents("haoli_day" + day, day + "_" + order);


        // Only a first completion reaches this point, so each pair is stored once and its event
        // fires once.
        missonPassData passData = new missonPassData();
        passData.day = day;
        passData.order = order;
        myData.myPassData.Add(passData);
        
        //记录玩家在日、任务
        writeUserData();
    }

    public static bool isMissonPass(int day, int order)
    {
        bool isHaveData = false;
        // Same (day, order) match as MissonCompelet; the scan has no early exit, but the result is
        // identical.
        foreach (missonPassData data in myData.myPassData)
        {
            if (data.day == day && order == data.order)
            {
                isHaveData = true;
            }
        }

        return isHaveData;
    }

    /// <summary>
    /// 新手签到完成
    /// </summary>
    public static void signinCompelet()
    {
        // DataUpdate consumes this flag, turning it into one more signinDay and clearing it.
        myData.mysigninData.isPass = 1;
        writeUserData();
    }

    /// <summary>
    /// 新手签到的数据一起
    /// </summary>
    /// <returns></returns>
    public static signinData mySigninData()
    {
        return myData.mysigninData;
    }

    /// <summary>
    /// 连续签到Null
    /// </summary>
    public static void conituneSigninCompelet()
    {
        // DataUpdate consumes this flag to extend the streak; without it the next update resets a
        // streak below maxContinueDay.
        myData.mysigninData.isContinuePass = 1;
        writeUserData();
    }



    /// <summary>
    /// 转盘进度减法
    /// </summary>
    public static void del_Turntable_AdProcess()
    {
        // Counts down and saves; at 0 it stays 0 and nothing is written.
        if (myData.myTurnTableData.AdProcess > 0)
        {
            myData.myTurnTableData.AdProcess--;
            writeUserData();
        }
    }

    /// <summary>
    /// 获取转盘进度
    /// </summary>
    /// <returns></returns>
    public static int get_Turntable_AdProcess()
    {
        return myData.myTurnTableData.AdProcess;
    }


    public static void set_turnTable_Double(bool isDouble)
    {
        if (isDouble)
        {
            // Writes only when the stored 0/1 value actually changes, so repeated calls with the
            // same argument skip the save.
            if (myData.myTurnTableData.isDouble == 0)
            {
                myData.myTurnTableData.isDouble = 1;
                writeUserData();
            }
        }
        else
        {
            if (myData.myTurnTableData.isDouble != 0)
            {
                myData.myTurnTableData.isDouble = 0;
                writeUserData();
            }
        }
    }

    public static bool Get_turnTable_Double()
    {
        if (myData.myTurnTableData.isDouble != 0)
        {
            return true;
        }
        return false;
    }

    public static void add_turnTable_ProcessNum()
    {
        myData.myTurnTableData.processNum = myData.myTurnTableData.processNum + 1;
        writeUserData();
    }

    public static int Get_turnTable_ProcessNum()
    {
        return myData.myTurnTableData.processNum;
    }

    public static void add_turnTable_QuanNum()
    {
        myData.myTurnTableData.QuanNum = myData.myTurnTableData.QuanNum + 1;
        writeUserData();
    }

    public static bool use_turnTable_QuanNum()
    {
        // Spends one ticket and reports success; with no tickets it returns false and changes
        // nothing.
        if (myData.myTurnTableData.QuanNum > 0)
        {
            myData.myTurnTableData.QuanNum -= 1;
            writeUserData();
            return true;
        }

        return false;
    }

    public static int turnTable_QuanNum()
    {
        return myData.myTurnTableData.QuanNum;
    }

    public static void turnTable_OtherBoxComplete(int id)
    {
        bool isadd = false;
        // OtherBoxs acts as a set of completed box ids: a repeated id returns without adding or
        // saving.
        foreach (int boxId in myData.myTurnTableData.OtherBoxs)
        {
            if (boxId == id)
            {
                isadd = true;
                break;
            }
        }

        if (isadd)
        {
            return;
        }

        myData.myTurnTableData.OtherBoxs.Add(id);

        writeUserData();
    }

    public static bool isTurnTable_OtherBoxPass(int id)
    {
        bool havePass = false;

        foreach (int boxId in myData.myTurnTableData.OtherBoxs)
        {
            if (boxId == id)
            {
                havePass = true;
            }
        }

        return havePass;
    }

    /// <summary>
    /// 转盘袋子一起
    /// </summary>
    /// <returns></returns>
    public static float calculation_TurnTable_Cash(bool isMax)
    {

        if (myData == null)
        {
            return 0;
        }

        // Same 0.70 to 1.00 random ratio as calculationCash.
        float ratio = ((float)range_saveMax(70, 100)) / 100;
        cashPower = 1;
        return ratio;
    }

    // 增加道具数量
    public static void addBoostNum(int id,int count)
    {
        // id must be a valid index into BoostNum, otherwise the List indexer throws. A record read
        // from storage defaults to three entries (ids 0 to 2).
        myData.BoostNum[id] = myData.BoostNum[id] + count;
        writeUserData();
    }

    // 使用道具数量
    public static bool useBoostNum(int id)
    {
        if (getBoostNum(id) > 0)
        {
            // getBoostNum checks the count first, so a count of 0 is never decremented.
            myData.BoostNum[id] = myData.BoostNum[id] - 1;
            writeUserData();
            return true;
        }
        return false;
    }

    // 获取道具数量
    public static int getBoostNum(int id)
    {
        return myData.BoostNum[id];
    }

    /// <summary>
    /// 获取popo红包数量
    /// </summary>
    /// <param name="count"></param>
    public static void addPopoRedPack(int count)
    {
        myData.PopoRedPack += count;
        // The balance is clamped at maxPopoRedPack after adding, so any excess is discarded.
        if(myData.PopoRedPack >= braleTecCommonData.maxPopoRedPack)
        {
            myData.PopoRedPack = braleTecCommonData.maxPopoRedPack;
        }

        writeUserData();
    }
    //获取红包数量
    public static int GetPopoRedPack()
    {
        return myData.PopoRedPack;
    }

    /// <summary>
    /// 清除缓存
    /// </summary>
    private static void clearData()
    {
        // Calls BraleTecWorkData.clearData, then deletes every PlayerPrefs key, which also removes
        // the level ints and every companion store's save. The static fields in these classes keep
        // their in-memory values.
        BraleTecWorkData.clearData();

        //清除一切数据
        PlayerPrefs.DeleteAll();
    }


    private static userData readUserData()
    {
        userData data = new userData();
        // The saved string is parsed as one JSON object.
        JsonObject json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(dataUrl));

        // Each top-level key is optional; a missing key leaves that field at its userData default,
        // so older saves still load.
        if (json.ContainsKey("newPlayerGuide"))
        {
            data.newPlayerGuide = json.GetInt("newPlayerGuide");
        }

        if (json.ContainsKey("NowData"))
        {
            data.NowData = json.GetString("NowData");
        }

        if (json.ContainsKey("missonDay"))
        {
            data.missonDay = json.GetInt("missonDay");
        }

        if (json.ContainsKey("cash"))
        {
            data.cash = json.GetFloat("cash");
        }

        if (json.ContainsKey("everyDay_VideoAD"))
        {
            data.everyDay_VideoAD = json.GetInt("everyDay_VideoAD");
        }

        if (json.ContainsKey("missonSpeed"))
        {
            data.missonSpeed = json.GetInt("missonSpeed");
        }

        if (json.ContainsKey("isPassTixianMisson_1"))
        {
            data.isPassTixianMisson_1 = json.GetInt("isPassTixianMisson_1");
        }

        if (json.ContainsKey("isPassTixianMisson_2"))
        {
            data.isPassTixianMisson_2 = json.GetInt("isPassTixianMisson_2");
        }

        if (json.ContainsKey("PopoRedPack"))
        {
            data.PopoRedPack = json.GetInt("PopoRedPack");
        }

        // Three zero counts are used when no BoostNum array is saved.
        List<int> newBoostNum = new List<int>();
        newBoostNum.Add(0);
        newBoostNum.Add(0);
        newBoostNum.Add(0);

        if (json.ContainsKey("BoostNum"))
        {
            // A saved array replaces the defaults entirely, so the list length follows the save.
            // Each element is an object whose count is under "num".
            newBoostNum.Clear();
            foreach(var item in json.GetJsonArray("BoostNum"))
            {
                int boostCount = ((JsonObject)item).GetInt("num");
                newBoostNum.Add(boostCount);
            }
        }

        data.BoostNum = newBoostNum;

        UserInfo userinfo = new UserInfo();
        // The key is "myUseInfo", matching what writeUserData writes; renaming it on one side only
        // would drop the user info on load.
        if (json.ContainsKey("myUseInfo"))
        {
            JsonObject json_useInfo = json.GetJsonObject("myUseInfo");
            userinfo.openid = json_useInfo.GetString("openid");    
            userinfo.inviteCode = json_useInfo.GetString("inviteCode");
            userinfo.headImgUrl = json_useInfo.GetString("headImgUrl");
            userinfo.nickName = json_useInfo.GetString("nickName");


        }

        data.myUserInfo = userinfo;

        signinData signinData = new signinData();
        if (json.ContainsKey("mysigninData"))
        {
            // Inside a present sign-in object, all four fields are read without ContainsKey
            // checks.
            JsonObject json_signinData = json.GetJsonObject("mysigninData");

            signinData.signinDay = json_signinData.GetInt("signinDay");
            signinData.isPass = json_signinData.GetInt("isPass");
            signinData.continueSigninDay = json_signinData.GetInt("continueSigninDay");
            signinData.isContinuePass = json_signinData.GetInt("isContinuePass");
        }
        data.mysigninData = signinData;


        List<missonPassData> myPassData = new List<missonPassData>();

        if (json.ContainsKey("myPassData"))
        {
            foreach(var item in json.GetJsonArray("myPassData"))
            {
                JsonObject json_pass = item as JsonObject;
                missonPassData passData = new missonPassData();
                passData.day = json_pass.GetInt("day");
                passData.order = json_pass.GetInt("order");                
                myPassData.Add(passData);
            }
        }

        data.myPassData = myPassData;

        //转盘数据...............

        turnTableData table = new turnTableData();
        // Without a saved turntable object, a new turntableData is used. When the object is
        // present, its four counts and the OtherBoxs array are all read unconditionally.
        if (json.ContainsKey("myTurnTableData"))
        {
            JsonObject json_turnTable = json.GetJsonObject("myTurnTableData");

            table.isDouble = json_turnTable.GetInt("isDouble");
            table.processNum = json_turnTable.GetInt("processNum");
            table.QuanNum = json_turnTable.GetInt("QuanNum");
            table.AdProcess = json_turnTable.GetInt("AdProcess");
            List<int> otherBoxs = new List<int>();
            foreach (var item in json_turnTable.GetJsonArray("OtherBoxs"))
            {
                // Box ids are wrapped as {"num": id} objects, the same shape BoostNum uses.
                int boxId = ((JsonObject)item).GetInt("num");
                otherBoxs.Add(boxId);
            }
            table.OtherBoxs = otherBoxs;

        }
        data.myTurnTableData = table;

        return data;
    }

    private static void writeUserData()
    {

        // Every save rebuilds the full snapshot from myData, so any field left out here is lost on
        // the next load.
        JsonObject json = new JsonObject();

        json.Add("newPlayerGuide", myData.newPlayerGuide);

        json.Add("NowData", myData.NowData);

        json.Add("missonDay", myData.missonDay);

        json.Add("everyDay_VideoAD", myData.everyDay_VideoAD);

        json.Add("cash", myData.cash);

        json.Add("missonSpeed", myData.missonSpeed);

        json.Add("isPassTixianMisson_1", myData.isPassTixianMisson_1);

        json.Add("isPassTixianMisson_2", myData.isPassTixianMisson_2);


        json.Add("PopoRedPack", myData.PopoRedPack);

        //道具数量
        JsonArray boostArray = new JsonArray();
        // Each count becomes a {"num": count} object, in list order; readUserData relies on both
        // the order and the "num" key.
        foreach(int boostCount in myData.BoostNum)
        {
            JsonObject boostJson = new JsonObject();
            boostJson.Add("num",boostCount);
            boostArray.Add(boostJson);
        }
        json.Add("BoostNum", boostArray);

        // userinfo
        JsonObject info = new JsonObject();

        info.Add("openid",myData.myUserInfo.openid);
        info.Add("inviteCode", myData.myUserInfo.inviteCode);
        info.Add("headImgUrl", myData.myUserInfo.headImgUrl);
        info.Add("nickName",   myData.myUserInfo.nickName);
        json.Add("myUseInfo", info);


        //sigin
        JsonObject sigin = new JsonObject();
        sigin.Add("signinDay", myData.mysigninData.signinDay);
        sigin.Add("isPass", myData.mysigninData.isPass);
        sigin.Add("continueSigninDay", myData.mysigninData.continueSigninDay);
        sigin.Add("isContinuePass", myData.mysigninData.isContinuePass);
        json.Add("mysigninData", sigin);


        //红包数据
        List<missonPassData> passData = myData.myPassData;

        JsonArray Json_pass = new JsonArray();
        foreach (missonPassData data in passData)
        {
            JsonObject passJson = new JsonObject();
            passJson.Add("day", data.day);
            passJson.Add("order", data.order);

            Json_pass.Add(passJson);
        }

        json.Add("myPassData", Json_pass);


        //转盘数据.......

        JsonObject turn = new JsonObject();
        turn.Add("isDouble", myData.myTurnTableData.isDouble);
        turn.Add("processNum", myData.myTurnTableData.processNum);
        turn.Add("QuanNum", myData.myTurnTableData.QuanNum);
        turn.Add("AdProcess", myData.myTurnTableData.AdProcess);

        JsonArray Json_turn = new JsonArray();

        foreach (int boxId in myData.myTurnTableData.OtherBoxs)
        {
            JsonObject data = new JsonObject();
            data.Add("num", boxId);
            Json_turn.Add(data);
        }

        turn.Add("OtherBoxs", Json_turn);

        json.Add("myTurnTableData", turn);

        // Overwrites the single saved string. Unity writes PlayerPrefs to disk on a normal quit or
        // on PlayerPrefs.Save.
        PlayerPrefs.SetString(dataUrl, json.ToString());
    }


    #region ******   变量   ******
    /// <summary>
    /// PlayerPrefs key for the whole JSON record, also the presence test in loading_UserData.
    /// </summary>
    private static string dataUrl = "braleTec_QMPPL_UserData";

    /// <summary>
    /// Unbounded level counter shown to the player; levelUp derives the open level from it.
    /// </summary>
    public static int showLevel = 1;
    /// <summary>
    /// Wrap length for the open level in levelUp.
    /// </summary>
    public static int maxLevel = 100;

	
    /// <summary>
    /// Initialized at declaration, so getters work before loading_UserData, though they then read
    /// defaults.
    /// </summary>
    private static userData myData = new userData();
    private static QuickRedPackData myRedPackData = new QuickRedPackData();

    private static int cashPower = 1;

    private static float saveLife_cash = 119;
    #endregion


}
