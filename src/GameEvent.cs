/*
 * Publishes the last instance to wake as Instance and opens the win or fail window by activating
 * the GameObject assigned to it.
 */
using UnityEngine;

/// <summary>
/// 关卡结束：打开胜利或失败窗口
/// </summary>
public class GameEvent : MonoBehaviour
{
    public static GameEvent Instance;
    public GameObject MenuComplete;
    public GameObject MenuFailed;

    void Awake()
    {
        Instance = this;
    }

    public void ShowWin()
    {
        MenuComplete.SetActive(true);
    }

    public void ShowFail()
    {
        MenuFailed.SetActive(true);
    }
}
