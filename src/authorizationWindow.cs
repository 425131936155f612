using UnityEngine;

public class authorizationWindow : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Starts login. ShareTixianItem opens this window when checkHaveLogin fails.
    /// </summary>
    public void onAuthorization()
    {
        AsMgr.ins.OnWX_login();
    }
}
