/*
 * Sizes and animates a child named "mask" over a target UI element. SetTarget moves the mask onto
 * the target, measures the target's width and height in the canvas space of the object named
 * CanvasMask, sets the goal size to 1.25 times each, and starts the animation from ten times that
 * goal. In pause mode a coroutine on unscaled time shrinks the mask; otherwise Update SmoothDamps
 * it each frame. A GuidanceEventPenetrate on the same object is given the same target.
 */
using System.Collections;
using UnityEngine;

public class BasicCircleGuidanceController : MonoBehaviour
{
    public RectTransform Target;
    private Vector3[] _corners = new Vector3[4];
    private Transform mask;
    private GuidanceEventPenetrate _eventPenetrate;
    private float _targetOffsetX;
    private float _targetOffsetY;
    private float _currentOffsetX;
    private float _currentOffsetY;
    private float _shrinkVelocityX;
    private float _shrinkVelocityY;
    private float _shrinkTime = 0.5f;
    private Coroutine mShink;
    private bool isPauseGame;
    private float _shrinkVelocity;

    Vector2 WorldToCanvasPos(Canvas canvas, Vector3 world)
    {
        Vector2 pos;
        // Uses a Camera component on the canvas object if one exists; with none, the conversion
        // works in screen-overlay terms.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, world,canvas.GetComponent<Camera>(), out pos);
        return pos;
    }

    //最好由指引管理者调用该方法
    public void SetTarget(RectTransform target, bool isPauseGame, float timer = 0.5f)
    {
        this.isPauseGame = isPauseGame;
        this.Target = target;
        _shrinkTime = timer;

        mask = transform.Find("mask");

        mask.position = target.position;
        RectTransform rt = mask.GetComponent<RectTransform>();
        _eventPenetrate = GetComponent<GuidanceEventPenetrate>();
        if (_eventPenetrate != null)
        {
            _eventPenetrate.SetTarget(Target);
        }

        Canvas canvas = GameObject.Find("CanvasMask").GetComponent<Canvas>();

        Target.GetWorldCorners(_corners);

        // GetWorldCorners fills the corners in the order bottom-left, top-left, top-right,
        // bottom-right, so 0→3 is the width and 0→1 the height; e.g. a 200×80 target gives a
        // 250×100 goal and a 2500×1000 start.
        _targetOffsetX = 2.5f * Vector2.Distance(WorldToCanvasPos(canvas, _corners[0]), WorldToCanvasPos(canvas, _corners[3])) / 2;
        _targetOffsetY = 2.5f * Vector2.Distance(WorldToCanvasPos(canvas, _corners[0]), WorldToCanvasPos(canvas, _corners[1])) / 2;

        _currentOffsetX = _targetOffsetX * 10;
        _currentOffsetY = _targetOffsetY * 10;

        rt.sizeDelta = new Vector2(_targetOffsetX, _targetOffsetY);

        // Stops a running shrink so that two coroutines do not resize the mask at once.
        if (mShink != null)
        {
            StopCoroutine(mShink);
        }

        // Outside pause mode, the animation is left to Update.
        if(isPauseGame)
        {
            mShink = StartCoroutine(StartShink());
        }
    }

    IEnumerator StartShink() 
    {
        float lengthX = _currentOffsetX - _targetOffsetX;
        float lengthY = _currentOffsetY - _targetOffsetY;
        // Unscaled time lets this run while Time.timeScale is 0; progress is linear, e.g. at
        // i=0.25 of 0.5 s, per is 0.5 and x = 2500 − 2250×0.5 = 1375.
        for (float i = 0; i < _shrinkTime; i += Time.unscaledDeltaTime)
        {
            float per = i / _shrinkTime;
            if(per >= 1)
            {
                per = 1;
            }
            float x = _currentOffsetX - lengthX * per;
            float y = _currentOffsetY - lengthY * per;
            mask.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
            yield return 0;
        }
        // The loop exits before per reaches 1, so the goal size is set explicitly here.
        mask.GetComponent<RectTransform>().sizeDelta = new Vector2(_targetOffsetX, _targetOffsetY);
    }

    void Update()
    {
        // Pressing A re-targets with isPauseGame false, switching to SmoothDamp mode.
        if (Input.GetKeyUp(KeyCode.A))
            SetTarget(Target,false);

        if(isPauseGame)
        {
            return;
        }

        if (Target == null)
        {
            return;
        }

        if (mask == null)
            return;

        // The velocities persist in fields between frames; SmoothDamp uses scaled deltaTime, so
        // this stalls while timeScale is 0.
        float x = Mathf.SmoothDamp(_currentOffsetX, _targetOffsetX, ref _shrinkVelocityX, _shrinkTime);
        float y = Mathf.SmoothDamp(_currentOffsetY, _targetOffsetY, ref _shrinkVelocityY, _shrinkTime);

        if (!Mathf.Approximately(x, _currentOffsetX))
        {
            _currentOffsetX = x;
        }

        if (!Mathf.Approximately(y, _currentOffsetY))
        {
            _currentOffsetY = y;
        }

        mask.GetComponent<RectTransform>().sizeDelta = new Vector2(_currentOffsetX, _currentOffsetY);
    }

    public void ClearTaget()
    {
        // With Target null, Update stops resizing and the mask keeps its last size.
        Target = null;
    }
}
