/*
 * Holds static sound and music flags and keeps the time the player last left, plus a life count,
 * in PlayerPrefs. Awake publishes the instance and loads the exit time. Pausing and quitting both
 * write the current time back under the same key, so the next run's first Awake reads it.
 */
using System;
using UnityEngine;

namespace InitScriptName
{
    /// <summary>
    /// 游戏初始化：声音开关、离开时间、体力
    /// </summary>
    public class InitScript : MonoBehaviour
    {
        public static InitScript Instance;
        public static bool sound;
        public static bool music;
        public static string DateOfExit = "";
        private static bool isStarted;

        /// <summary>
        /// 离开时间只在启动时读取；同一次运行中再次加载场景时没有离开过
        /// </summary>
        void Awake()
        {
            Instance = this;
            DateOfExit = isStarted ? "" : PlayerPrefs.GetString("DateOfExit", "");
            isStarted = true;
        }

        public void AddLife(int count)
        {
            // GetInt gives 0 for a missing key, so the first call stores count itself.
            PlayerPrefs.SetInt("Lifes", PlayerPrefs.GetInt("Lifes") + count);
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                // Only going into pause records the time; resuming writes nothing.
                PlayerPrefs.SetString("DateOfExit", DateTime.Now.ToString());
            }
        }

        void OnApplicationQuit()
        {
            PlayerPrefs.SetString("DateOfExit", DateTime.Now.ToString());
        }
    }
}
