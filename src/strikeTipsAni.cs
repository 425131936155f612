/*
 * Pops a tip at a given local position. showNews grows it from zero scale over 0.1 s. The iTween
 * completion callback hideMySelf then waits 0.2 s in a coroutine before deactivating the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class strikeTipsAni : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void showNews(Vector3 pos)
    {
        transform.localPosition = pos;
        Vector3 newScale = new Vector3(0, 0, 0);
        iTween.ScaleFrom(gameObject, iTween.Hash("scale", newScale, "time", 0.1f, "easetype", iTween.EaseType.linear, "islocal", true, "onComplete", "hideMySelf"));
    }

    void hideMySelf()
    {
        StartCoroutine(waitShow());
    }

    IEnumerator waitShow()
    {
        yield return new WaitForSeconds(0.2f);
        gameObject.SetActive(false);
    }
}
