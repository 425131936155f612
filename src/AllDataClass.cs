/*
 * Plain data holders for a player's saved state. userData gathers nested UserInfo, turnTableData
 * and signinData objects with counters and lists, and its constructor fills every reference field,
 * so a new instance has no null members. AllDataClass is an empty MonoBehaviour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AllDataClass : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
public class userData
{
    public UserInfo myUserInfo;
    public string NowData;
    public int missonDay;
    public float cash;
    public int everyDay_VideoAD;
    public turnTableData myTurnTableData;
    public signinData mysigninData;
    public List<int> BoostNum;
    public int PopoRedPack;
    public int missonSpeed;
    public int isPassTixianMisson_1;
    public int isPassTixianMisson_2;
    public List<missonPassData> myPassData;
    public int newPlayerGuide;
    public userData()
    {
        myUserInfo = new UserInfo();
        // Takes the local date as a short date string, so the text follows the current culture's
        // date format.
        NowData = DateTime.Now.ToShortDateString();
        myTurnTableData = new turnTableData();
        mysigninData = new signinData();
        // BoostNum starts with exactly three zero entries, so indexes 0 to 2 are valid on a new
        // instance.
        List<int> boostNum = new List<int>();
        boostNum.Add(0);
        boostNum.Add(0);
        boostNum.Add(0);
        BoostNum = boostNum;
        myPassData = new List<missonPassData>();
    }

}
public class UserInfo
{
    public string openid = "";
    public string inviteCode = "";
    public string headImgUrl = "";
    public string nickName = "游客";
}
public class missonPassData
{
    public int day, order;
}
public class signinData
{
    /// <summary>
    /// The sign-in day counts from 1, not 0, on a fresh record.
    /// </summary>
    public int signinDay = 1;
    public int isPass;
    public int continueSigninDay;
    public int isContinuePass;
}

public class walletData
{
    public float cashNum;
    public string type = "";
    public string DataTime = "";
}

public class turnTableData
{
    public int isDouble;
    public int processNum;
    /// <summary>
    /// These are non-zero defaults: a new turnTableData starts with QuanNum 2 and AdProcess 10.
    /// isDouble and processNum start at 0.
    /// </summary>
    public int QuanNum = 2;
    public int AdProcess = 10;
    public List<int> OtherBoxs = new List<int>();
}
public class FuliData
{
    public float PlayTime;
    public int timeNum = 3;
}
public class QuickRedPackData
{
    public float PlayTime;
    public int timeNum = 5;
}
public class Day_MissonData
{
    public int tiaozhan, shipin, zuanpan, fuli, linghongbao;
}
