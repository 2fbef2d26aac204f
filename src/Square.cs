/*
 * A board cell that records its index, the tentacle placed on it and, in Awake, the other cells
 * whose centres lie within 1.1 units of it on both x and z. CheckIsNear answers adjacency from
 * that list, so diagonal neighbours count too; y is ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Square : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer _meshRenderer;

    /// <summary>
    /// A zero offset, so Position currently equals the transform position; Weapon places its blood
    /// effect there.
    /// </summary>
    private Vector3 _heightAdd = new Vector3(0, 0, 0);

    public Vector3 Position
    {
        get
        {
            return transform.position + _heightAdd;
        }
    }

    private int _index;
    private Tentacle _tentacle;
    public Tentacle Tentacle { get { return _tentacle; } }

    public void SetTentacle(Tentacle tentacle)
    {
        _tentacle = tentacle;
    }

    public int Index
    {
        get
        {
            return _index;
        }
    }

    public void SetIndex(int index)
    {
        _index = index;
    }

    private List<Square> _squeres;

    public void RemoveCharacter(Character character)
    {

    }
    private void Awake()
    {
        // Reads the serialized list of Squares, which is filled in the editor rather than by
        // Squares.Awake, so it does not depend on Awake order.
        var allSquares = Squares.Instance.SqueresOnField;
        _squeres = new List<Square>();

        // A cell offset by (1, 0, 1) is included since both deltas are under 1.1; one offset by
        // (2, 0, 0) is not.
        const float ONE_SQUERE_DISTANCE = 1.1f;

        foreach (var square in allSquares)
        {
            var delta_X = square.transform.position.x - transform.position.x;
            var delta_Z = square.transform.position.z - transform.position.z;
            if (delta_X < ONE_SQUERE_DISTANCE && delta_X > -ONE_SQUERE_DISTANCE
                && delta_Z < ONE_SQUERE_DISTANCE && delta_Z > -ONE_SQUERE_DISTANCE)
            {
                // Every cell is in the full list, itself included with deltas of 0, so this keeps
                // a cell out of its own neighbour list.
                if (transform != square.transform)
                {
                    _squeres.Add(square);
                }
            }
        }
        if (_meshRenderer == null)
        {
            _meshRenderer = GetComponent<MeshRenderer>();
        }
    }

    /// <summary>
    /// Compares transforms; passing this cell's own transform returns false.
    /// </summary>
    public bool CheckIsNear(Transform squereTransform)
    {
        foreach (Square squere in _squeres)
        {
            if (squereTransform == squere.transform)
            {
                return true;
            }
        }
        return false;
    }
}
