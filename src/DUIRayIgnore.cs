/*
 * Rejects every raycast, so UI on this object never catches clicks and they reach what lies
 * beneath.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class DUIRayIgnore : MonoBehaviour, ICanvasRaycastFilter
{
    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        return false;
    }
}
