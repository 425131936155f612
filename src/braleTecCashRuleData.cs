/*
 * Keeps the list of cash rules (id, level, money, sign_day) in PlayerPrefs as a JSON array.
 * loading_UserData either loads the list or seeds six built-in rules, and initForNet swaps in the
 * server's list. Every change is saved through writeData.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class braleTecCashRuleData : MonoBehaviour
{
    public static List<CashRuleData> cashRuleList = new List<CashRuleData>();
    static string dataUrl = "braleTec_QMPPL_CashRuleData";

    public static void loading_UserData()
    {
        // A missing key, or an empty stored string, is treated as a first run and seeds the
        // defaults.
        if (PlayerPrefs.HasKey(dataUrl) && PlayerPrefs.GetString(dataUrl) != "")
        {
            cashRuleList = readData();
        }
        else
        {
            initData();
        }
    }

    /// <summary>
    /// Seeds ids 1 to 6 with rising level, money and sign_day values and saves them at once, so
    /// later loads read them back from PlayerPrefs.
    /// </summary>
    static void initData()
    {
        cashRuleList = new List<CashRuleData>();

        CashRuleData l1 = new CashRuleData();
        l1.id = 1;
        l1.level = 10;
        l1.money = 30.00f;
        l1.sign_day = 1;
        cashRuleList.Add(l1);

        CashRuleData l2 = new CashRuleData();
        l2.id = 2;
        l2.level = 30;
        l2.money = 30.00f;
        l2.sign_day = 2;
        cashRuleList.Add(l2);

        CashRuleData l3 = new CashRuleData();
        l3.id = 3;
        l3.level = 80;
        l3.money = 50.00f;
        l3.sign_day = 5;
        cashRuleList.Add(l3);

        CashRuleData l4 = new CashRuleData();
        l4.id = 4;
        l4.level = 150;
        l4.money = 100.00f;
        l4.sign_day = 8;
        cashRuleList.Add(l4);

        CashRuleData l5 = new CashRuleData();
        l5.id = 5;
        l5.level = 200;
        l5.money = 200.00f;
        l5.sign_day = 12;
        cashRuleList.Add(l5);

        CashRuleData l6 = new CashRuleData();
        l6.id = 6;
        l6.level = 500;
        l6.money = 1500.00f;
        l6.sign_day = 15;
        cashRuleList.Add(l6);

        writeData();
    }

    static List<CashRuleData> readData()
    {
        List<CashRuleData> ruleList = new List<CashRuleData>();
        JsonArray jsonArray = SimpleJson.SimpleJson.DeserializeObject<JsonArray>(PlayerPrefs.GetString(dataUrl));
        // Field names match those written by writeData, and rows keep their stored order.
        foreach (object data in jsonArray)
        {
            JsonObject json = data as JsonObject;
            CashRuleData crd = new CashRuleData();
            crd.id = json.GetInt("id");
            crd.level = json.GetInt("level");
            crd.money = json.GetFloat("money");
            crd.sign_day = json.GetInt("sign_day");
            ruleList.Add(crd);
        }

        return ruleList;
    }

    public static void writeData()
    {
        JsonArray cashArray = new JsonArray();
        foreach (CashRuleData data in cashRuleList)
        {
            JsonObject cashData = new JsonObject();
            cashData.Add("id", data.id);
            cashData.Add("level", data.level);
            cashData.Add("money", data.money);
            cashData.Add("sign_day", data.sign_day);
            cashArray.Add(cashData);
        }
        string cashJson = cashArray.ToString();
        PlayerPrefs.SetString(dataUrl, cashJson);
    }

    /// <summary>
    /// Returns the first rule with that id. When none matches, it returns a fresh CashRuleData with
    /// the class defaults (id 99, level 99, money 10, sign_day 99), so callers never get null.
    /// </summary>
    public static CashRuleData GetData(int id)
    {
        CashRuleData rule = cashRuleList.Find(cashRule => cashRule.id == id);
        if (rule == null)
        {
            rule = new CashRuleData();
        }
        return rule;
    }

    /// <summary>
    /// Stores the caller's list itself rather than a copy, then saves it. An empty list replaces
    /// all rules, seeded ones included.
    /// </summary>
    public static void initForNet(List<CashRuleData> netData)
    {
        cashRuleList = netData;
        writeData();
    }
}

public class CashRuleData
{
    public int id = 99;
    public int level = 99;
    public float money = 10.00f;
    public int sign_day = 99;
}
