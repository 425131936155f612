/*
 * Publishes the last instance to wake and holds a public star count.
 */
using UnityEngine;

/// <summary>
/// 关卡主逻辑：本关获得的星星
/// </summary>
public class mainscript : MonoBehaviour
{
    public static mainscript Instance;
    public int stars;

    void Awake()
    {
        Instance = this;
    }
}
