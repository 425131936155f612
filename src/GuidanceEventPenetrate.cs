/*
 * Rejects raycasts that fall inside the target rectangle so those clicks reach the element
 * beneath; with no target set, every raycast is kept.
 */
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
        return !RectTransformUtility.RectangleContainsScreenPoint(mTagrget, sp, eventCamera);
    }
}
