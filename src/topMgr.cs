using UnityEngine;
using UnityEngine.UI;

public class topMgr : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        moveTips();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void moveTips()
    {
        // On screens taller than twice their width (rounded to two places) the tip is moved down
        // 200 units.
        if (System.Math.Round((float)Screen.height / Screen.width, 2) > 2)
        {
            Vector3 pos = transform.localPosition;
            pos.y -= 200;
            transform.localPosition = pos;
        }
    }
}
