/*
 * Ties the native banner to this object's active state: shown on enable, hidden on disable, and
 * skipped while AsMgr.ins is null.
 */
using UnityEngine;

public class ShowBannerMgr : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    void OnEnable()
    {
        if(AsMgr.ins)
        {
            AsMgr.ins.showBannerAd();
        }
    }

    void OnDisable()
    {
        if (AsMgr.ins)
        {
            AsMgr.ins.hideBannerAd();
        }
    }
}
