/*
 * One octopus tentacle tied to a board cell. It starts hidden; StartTurn shows it, plays a sound
 * through Character and triggers a Damaged or Attack animation, then EndTurn waits 2 or 3 seconds,
 * asks the Octopus for the next turn and hides the spear and the tentacle. Damage reports the hit
 * to GameManager, marks the tentacle damaged and shows the spear, and CompareTo orders tentacles
 * by that damaged flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tentacle : MonoBehaviour, System.IComparable
{
    [SerializeField]
    private GameObject _spear;

    private Octopus _octopus;

    /// <summary>
    /// Stays true until MakeUndamaged; it picks both the animation trigger and the wait time.
    /// </summary>
    private bool _damaged;

    private void DeactivateDamageAddons()
    {
        _spear.SetActive(false);
    }
    private void ActivateDamageAddons()
    {
        _spear.SetActive(true);
    }

    public void SetOctopus(Octopus octopus)
    {
        _octopus = octopus;
    }

    public void MakeUndamaged()
    {
        _damaged = false;
    }

    public void Damage()
    {
        SingletonMonobeh<GameManager>.Instance.OctopusHited();
        _damaged = true;
        ActivateDamageAddons();
    }

    [SerializeField]
    private Animator _animator;

    private Square _square;

    public void SetSquere(Square square)
    {
        _square = square;
    }

    public Square Square { get { return _square; } }

    private void OnValidate()
    {
        if (_animator == null)
        {
            _animator = GetComponentInChildren<Animator>();
        }
    }

    private void Awake()
    {
        // Hidden on load, so a tentacle appears only through StartTurn.
        gameObject.SetActive(false);
        DeactivateDamageAddons();
    }

    private float _waitTimeDamaged = 2f;
    private float _waitTime = 3f;

    public void StartTurn()
    {
        gameObject.SetActive(true);
        SingletonMonobeh<Character>.Instance.PlaySoundBulk();

        if (_damaged)
        {
            _animator.SetTrigger("Damaged");
            StartCoroutine(EndTurn());
        }
        else
        {
            _animator.SetTrigger("Attack");
            StartCoroutine(EndTurn());
        }
    }

    /// <summary>
    /// StartCoroutine runs this up to the first yield in the same call, so it reads _damaged as
    /// StartTurn saw it.
    /// </summary>
    private IEnumerator EndTurn()
    {
        if (_damaged)
        {
            yield return new WaitForSeconds(_waitTimeDamaged);
        }
        else
        {
            yield return new WaitForSeconds(_waitTime);
        }

        _octopus.MakeNextTurn();
        DeactivateDamageAddons();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Undamaged sorts before damaged: this undamaged against a damaged one gives -1, and the
    /// reverse gives 1; null or a non-Tentacle gives 1.
    /// </summary>
    public int CompareTo(object obj)
    {
        Tentacle tentacle = obj as Tentacle;
        if (tentacle == null)
        {
            return 1;
        }
        if (tentacle._damaged == _damaged)
        {
            return 0;
        }
        if (tentacle._damaged)
        {
            return -1;
        }
        return 1;
    }
}
