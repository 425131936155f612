using UnityEngine;
/// <summary>
/// 启动初始化信息
/// </summary>
public class MenuHelp : MonoBehaviour
{
    /// <summary>
    /// Loads user data and then JSON config in Awake, so both are ready before any Start runs.
    /// </summary>
    private void Awake()
    {
        braleTecData.loading_UserData();
        Sy_JsonData.loading_jsonData();
    }

    // Update is called once per frame
    void Update()
    {

    }

}
