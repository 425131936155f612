using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class redPackShowAni : MonoBehaviour {
    float moveTime = 0.5f, deletTime = 0.1f;
    Vector3 endPoint;
    private CallBack _cb;
    
	// Use this for initialization
	void Start () {
        
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void showRedPack(float dt,float mt,Vector3 startPos,Vector3 ep,CallBack cb=null)
    {
        transform.position = startPos;
        endPoint = ep;
        moveTime = mt;
        deletTime = dt;
        _cb = cb;
        StartCoroutine(FlyToRedPack());
    }

    IEnumerator FlyToRedPack()
    {

        yield return new WaitForSeconds(deletTime);

        Vector3 ep = endPoint;

        // Curve time runs from 0 to moveTime, so the flight takes moveTime seconds after the
        // delay.
        AnimationCurve curveX = new AnimationCurve(new Keyframe(0, transform.position.x), new Keyframe(moveTime, ep.x));

        AnimationCurve curveY = new AnimationCurve(new Keyframe(0, transform.position.y), new Keyframe(moveTime, ep.y));
        // Dips one unit below the start at 0.2s before rising to the end; this needs moveTime
        // above 0.2.
        curveY.AddKey(0.2f, transform.position.y-1);

        float startTime = Time.time;
        float distCovered = 0.0f;
        

        // Runs 0.1s past moveTime so the last frame lands on the end point, since Evaluate clamps
        // beyond the final key.
        while (distCovered < moveTime+0.1f)
        {
            distCovered = (Time.time - startTime);
            transform.position = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), 0.0f);
            yield return new WaitForEndOfFrame();
        }
        if (_cb!=null)
        {
            _cb();
        }
        // Runs after the callback, so each instance plays only once.
        Destroy(gameObject);
    }

}
