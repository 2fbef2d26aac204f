// Stand-in for the Bezier curve asset that MoveAroundCurve holds: an empty component.
using UnityEngine;

public class BezierCurve : MonoBehaviour
{
}
