/*
 * Hides this object at Start when the white-bag flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhiteMgr: MonoBehaviour
{
    void Start()
    {
        if (braleTecCommonData.isBraletec_WhiteBag)
        {
            gameObject.SetActive(false);
        }
    }
    void Update()
    {
    }
}
