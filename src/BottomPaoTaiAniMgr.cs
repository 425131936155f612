/*
 * Each frame, places three markers along each of two segments, left and right, set by start and
 * end GameObjects, so the markers follow the endpoints as they move. Each list needs at least
 * three Transforms.
 */
using System.Collections.Generic;
using UnityEngine;

public class BottomPaoTaiAniMgr : MonoBehaviour {
    public GameObject left_End_Point;
    public GameObject right_End_Point;
    public GameObject left_Start_Point;
    public GameObject right_Start_Point;

    public List<Transform> LeftLines = new List<Transform>();
    public List<Transform> RightLines = new List<Transform>();
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // This is linear interpolation at 20%, 50% and 80% of the way from start to end. For
        // example, start x 0 and end x 10 give x 2, 5 and 8.
        LeftLines[0].position = left_Start_Point.transform.position * 0.8f + left_End_Point.transform.position * 0.2f;
        LeftLines[1].position = left_Start_Point.transform.position * 0.5f + left_End_Point.transform.position * 0.5f;
        LeftLines[2].position = left_Start_Point.transform.position * 0.2f + left_End_Point.transform.position * 0.8f;

        // Uses the same 20/50/80 split for the right segment.
        RightLines[0].position = right_Start_Point.transform.position * 0.8f + right_End_Point.transform.position * 0.2f;
        RightLines[1].position = right_Start_Point.transform.position * 0.5f + right_End_Point.transform.position * 0.5f;
        RightLines[2].position = right_Start_Point.transform.position * 0.2f + right_End_Point.transform.position * 0.8f;
        
    }
}
