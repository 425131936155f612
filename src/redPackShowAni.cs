/*
 * Moves this GameObject from a start position to an end position after a delay. When the move is
 * done it runs an optional callback and destroys the object. showRedPack stores the timing, target
 * and callback in fields that the coroutine reads later.
 */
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
    public void showRedPack(float delayTime,float flyTime,Vector3 startPos,Vector3 endPos,CallBack cb=null)
    {
        transform.position = startPos;
        endPoint = endPos;
        moveTime = flyTime;
        deletTime = delayTime;
        _cb = cb;
        StartCoroutine(FlyToRedPack());
    }

    IEnumerator FlyToRedPack()
    {

        yield return new WaitForSeconds(deletTime);

        AnimationCurve curveX = new AnimationCurve(new Keyframe(0, transform.position.x), new Keyframe(moveTime, endPoint.x));

        AnimationCurve curveY = new AnimationCurve(new Keyframe(0, transform.position.y), new Keyframe(moveTime, endPoint.y));
        // An extra key at 0.2 seconds, one unit below the start height, makes the path dip before
        // it heads to the end point. Z is set to 0.
        curveY.AddKey(0.2f, transform.position.y-1);

        float startTime = Time.time;
        float elapsed = 0.0f;
        

        // Runs until elapsed time passes moveTime plus 0.1 seconds and samples both curves once
        // per frame.
        while (elapsed < moveTime+0.1f)
        {
            elapsed = (Time.time - startTime);
            transform.position = new Vector3(curveX.Evaluate(elapsed), curveY.Evaluate(elapsed), 0.0f);
            yield return new WaitForEndOfFrame();
        }
        // The callback runs before Destroy, while the object still exists.
        if (_cb!=null)
        {
            _cb();
        }
        Destroy(gameObject);
    }

}
