/*
 * A MonoBehaviour with no members; attaching it adds only the component.
 */
using UnityEngine;

public class CircleGuidanceController : MonoBehaviour
{
}
