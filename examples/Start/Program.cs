using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as the engine would: the settings of the stand-ins, the server stand-in, the
/// loading scene, frames until the game scene is up; then prints the main panel.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string dataDir = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "save");
        Directory.CreateDirectory(dataDir);
        string prefs = Path.Combine(dataDir, "playerprefs.json");
        bool saved = File.Exists(prefs);
        GameServer server = StartServer(dataDir, prefs);

        GameScene.Load();
        Engine.StepUntil(() => SceneManager.activeScene == "game" && UIUserInfo._ins != null);
        Engine.StepSeconds(1);

        UIUserInfo panel = UIUserInfo._ins;
        Console.WriteLine(saved ? "存档：读取上次保存的进度" : "存档：首次运行");
        Console.WriteLine("昵称：" + panel.userName.text);
        Console.WriteLine("现金：" + panel.cashText.text);
        Console.WriteLine("关卡：" + panel.lbLevel.text);
        Console.WriteLine("快速红包：" + panel.lbRedPack_TimeTips.text);
        Console.WriteLine("服务器设置：插屏间隔 " + BraleTecADData.myData.MaxInterstitialProgress
            + "，关闭广告间隔 " + BraleTecADData.myData.MaxCloseRadProgress
            + "，提现规则 " + braleTecCashRuleData.cashRuleList.Count + "条");
        Engine.Quit();
        server.Stop();
    }

    /// <summary>Points the game at this machine: its data folder, its PlayerPrefs file and the server stand-in on a free port.</summary>
    public static GameServer StartServer(string dataDir, string prefs)
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string host = "http://127.0.0.1:" + port;
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dataDir);
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", host + "/api/game/");
        Environment.SetEnvironmentVariable("GAME_PUSH_URL", host + "/push/data");
        return GameServer.Start(host + "/api/game/", host + "/push/data");
    }
}
