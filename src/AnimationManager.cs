/*
 * Hides the GameObject it is attached to when CloseMenu is called.
 */
using UnityEngine;

/// <summary>
/// 窗口动画：关闭所在窗口
/// </summary>
public class AnimationManager : MonoBehaviour
{
    public void CloseMenu()
    {
        gameObject.SetActive(false);
    }
}
