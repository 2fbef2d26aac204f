/*
 * Registry of board cells: OnValidate fills the list from child Square components in the editor,
 * Awake numbers them by list position, and the lookups find a cell by transform, by a downward
 * raycast over an x/z point, or at random among cells without a tentacle.
 */
using System.Collections.Generic;
using UnityEngine;

public class Squares : SingletonMonobeh<Squares>
{
    [SerializeField]
    private List<Square> _squeres;

    private void Awake()
    {
        Numerate();
    }

    private void Numerate()
    {
        for (int i = 0; i < _squeres.Count; i++)
        {
            _squeres[i].SetIndex(i);
        }
    }

    public List<Square> SqueresOnField { get { return _squeres; } }

    private void OnValidate()
    {
        // Replaces the serialized list with the Square components found on this object and its
        // children.
        GetComponentsInChildren<Square>(_squeres);
    }

    private Square SquereByTransform(Transform sqTransform)
    {
        foreach (Square item in _squeres)
        {
            if (item.transform == sqTransform)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Picks indices at random until one has no tentacle; at least one such cell must exist, or the
    /// loop never ends.
    /// </summary>
    public Square GetRandomSquereWithoutTentacle()
    {
        while (true)
        {
            int index = UnityEngine.Random.Range(0, _squeres.Count);
            Square square = _squeres[index];
            if (square.Tentacle == null)
            {
                return square;
            }
        }
    }

    public bool TryGetSquere(Vector3 xzPosition, out Square square)
    {
        square = null;
        // Starts the ray at height 20 so it comes down from above the board; if the first collider
        // hit is not a cell, the result is false.
        xzPosition.y = 20;
        Ray ray = new Ray(xzPosition, Vector3.down);
        if(Physics.Raycast(ray, out RaycastHit hit))
        {
            square = SquereByTransform(hit.transform);
            return square != null;
        }
        return false;
    }
}
