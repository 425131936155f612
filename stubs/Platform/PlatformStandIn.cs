// Plain stand-in of the platform side: the Android app with its ad, WeChat sign-in, statistics and
// notice SDKs, reached through AndroidJavaObject "currentActivity". It logs every call and answers
// the ones the Android side answers, by a message to the receiver's GameObject on the next frame.
using System;
using System.Collections.Generic;
using SimpleJson;

namespace UnityEngine
{
    public static class PlatformStandIn
    {
        /// <summary>The GameObject the answers go to (AsMgr's).</summary>
        public static string Receiver = "AsMgr";
        public static readonly List<string> Calls = new List<string>();
        /// <summary>Whether the next rewarded videos are watched to the end.</summary>
        public static bool VideoWatched = true;
        /// <summary>The sign-in answer; null gives the signed-in stand-in user.</summary>
        public static string LoginReply;

        public static void Call(string method, string arg)
        {
            Calls.Add(method + "(" + arg + ")");
            Debug.Log("[platform] " + method + "(" + arg + ")");
            switch (method)
            {
                case "showVideoAd":
                    Answer(VideoWatched ? "videoCallBack" : "videoFailCallBack", "0");
                    break;
                case "wxLogin":
                    Answer("LoginCallBack", LoginReply ?? StandInUser());
                    break;
                case "initPlatformSDK":
                    Answer("PlatformSDK_CallBack", new JsonObject { { "game", "kxmcx" }, { "channel", "tt" }, { "os", 0 } }.ToString());
                    break;
                case "isEnabledNotice":
                    Answer("isEnabledNoticeCallBack", "1");
                    break;
                case "initVersion":
                    Answer("initVersionCallBack", "1.0.0");
                    break;
            }
        }

        public static void Reset()
        {
            Calls.Clear();
            VideoWatched = true;
            LoginReply = null;
        }

        static void Answer(string method, string arg)
        {
            Engine.NextFrame.Add(() =>
            {
                GameObject receiver = GameObject.Find(Receiver);
                if (receiver != null)
                {
                    receiver.SendMessage(method, arg);
                }
            });
        }

        /// <summary>A signed-in user whose head image is served by the game server stand-in.</summary>
        static string StandInUser()
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            JsonObject user = new JsonObject
            {
                { "openid", "standin-openid-0001" },
                { "invite_code", "ST0001" },
                { "headurl", server == null ? "" : new Uri(new Uri(server), "/img/head.png").ToString() },
                { "nickname", "测试玩家" }
            };
            return new JsonObject { { "code", 0 }, { "data", new JsonObject { { "user_info", user } } } }.ToString();
        }
    }
}
