/*
 * Holds inspector settings for moving a transform along a Bezier curve: which transform and curve
 * to use, whether to run it inverted and whether to face along it.
 */
using UnityEngine;

public class MoveAroundCurve : MonoBehaviour
{
    [SerializeField]
    private bool _needRotateLook;
    [SerializeField]
    private Transform _transformToMove;
    [SerializeField]
    private BezierCurve _curve;
    [SerializeField]
    private bool _inverted;

    public Transform TransformToMove => _transformToMove;
    public BezierCurve Curve => _curve;
    public bool Inverted => _inverted;
    public bool NeedRotateLook => _needRotateLook;
}
