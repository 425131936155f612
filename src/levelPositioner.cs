using UnityEngine;

public class levelPositioner : MonoBehaviour
{
    public Transform levelTextTips;
    /// <summary>
    /// Snaps to levelTextTips once in Awake; later moves of the target are not followed.
    /// </summary>
    void Awake()
    {
        transform.position = levelTextTips.position;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
