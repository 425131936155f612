using UnityEngine;

public class GuidanceEventPenetrate : MonoBehaviour, ICanvasRaycastFilter
{
    private RectTransform mTagrget;

    public void SetTarget(RectTransform target)
    {
        mTagrget = target;
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (mTagrget == null)
        {
            return true;
        }
        bool ret = RectTransformUtility.RectangleContainsScreenPoint(mTagrget, sp, eventCamera);
        return !ret;
    }
}
