/*
 * Controls the player character's turn. After StartTurns, a click on a neighbouring square picks
 * where to swim, and a second click on another square fires at it. Movement is gradual: Update
 * eases the character toward its current square each frame and sets the Swim animator flag from
 * how far it moved. After an attack, a coroutine waits two seconds, returns to WaitForTurn and
 * tells the GameManager the turn has ended.
 */
using System.Collections;
using UnityEngine;

public class Character : SingletonMonobeh<Character>
{
    private BoyState _boyState;
    private bool _isBusy;
    [SerializeField]
    private AudioSource _audioSourceBulk;

    [SerializeField]
    private AudioSource _audioSourceBoom;

    public void PlaySoundBulk()
    {
        _audioSourceBulk.pitch = 1 + UnityEngine.Random.value;
        _audioSourceBulk.Play();
    }

    private void PlaySoundBoom()
    {
        _audioSourceBoom.pitch = 1 + UnityEngine.Random.value;
        _audioSourceBoom.Play();
    }

    private Square _currentSquare;

    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private Weapon _weapon;

    /// <summary>
    /// Seconds that EndTurn waits after an attack before handing the turn back.
    /// </summary>
    private float _timeToWaitTurnsEnd = 2;
    private Vector3 _lastPos;
    /// <summary>
    /// Movement in one frame above this distance counts as swimming.
    /// </summary>
    private float movingDistance = 0.001f;
    /// <summary>
    /// Lerp factor per second; each step shrinks as the character nears the target.
    /// </summary>
    private float speed = 0.5f;
    public Square CurrentSquare { get => _currentSquare; }
    public BoyState State { get => _boyState; }
    public bool IsBusy => _isBusy;

    public void PlaceAndInit(Square square)
    {
        _currentSquare = square;
        transform.position = square.Position;
        // Matching _lastPos to the new position keeps the snap from reading as a swim in the next
        // frame.
        _lastPos = square.Position;
        ResetState();
    }

    public void ResetState()
    {
        // Stopping coroutines cancels a pending EndTurn, so it cannot end a turn after a reset.
        StopAllCoroutines();
        _boyState = BoyState.WaitForTurn;
        _isBusy = false;
        // Rebind resets the animator's parameters and state before Idle is forced.
        _animator.Rebind();
        _animator.Play("Idle");
    }

    public void StartTurns()
    {
        _boyState = BoyState.WaitForSwim;
        SingletonMonobeh<InGameMessage>.Instance.SetMessage(InGameMessageType.SHOW_SWIM);
    }

    IEnumerator EndTurn()
    {
        yield return new WaitForSeconds(_timeToWaitTurnsEnd);
        _boyState = BoyState.WaitForTurn;
        SingletonMonobeh<GameManager>.Instance.CharacterEndTurn();
    }

    public void OnClick(Vector3 xzPosition)
    {
        // Clicks are ignored while busy, between turns and after death.
        if (_isBusy || _boyState == BoyState.WaitForTurn || _boyState == BoyState.Dead)
        {
            return;
        }
        if (_boyState == BoyState.WaitForSwim)
        {
            if (SingletonMonobeh<Squares>.Instance.TryGetSquere(xzPosition, out Square square))
            {
                // Only a different, adjacent square is accepted; setting it as the current square
                // is enough, because Update then moves the character there.
                if(square.transform != CurrentSquare.transform && CurrentSquare.CheckIsNear(square.transform))
                {
                    _currentSquare = square;
                    // Stays busy until SetNotBusy or ResetState clears it.
                    _isBusy = true;
                    _boyState = BoyState.WaitForAttack;
                    SingletonMonobeh<InGameMessage>.Instance.SetMessage(InGameMessageType.SHOW_SHOOT);
                }
                else
                {
                    SayNo();
                }
            }
            else
            {
                SayNo();
            }
        }
        else if (_boyState == BoyState.WaitForAttack)
        {
            if (SingletonMonobeh<Squares>.Instance.TryGetSquere(xzPosition, out Square square))
            {
                if (square.transform == CurrentSquare.transform)
                {
                    SayNo();
                    return;
                }
                _isBusy = true;
                Attack(square);
                StartCoroutine(EndTurn());
            }
            else
            {
                SayNo();
            }
        }
    }

    private void Attack(Square square)
    {
        var direction = square.Position - transform.position;
        direction.y = 0;
        // A zero horizontal direction gives LookRotation no facing, so no shot is fired.
        if (direction == Vector3.zero)
        {
            return;
        }
        transform.rotation = Quaternion.LookRotation(direction);

        _weapon.ShootTo(square);
        _animator.SetTrigger("Attack");
    }

    private void SayNo()
    {
        // A rejected click also sets busy, so input stays blocked until it is cleared.
        _isBusy = true;
        _animator.SetTrigger("SayNo");
    }

    private void OnValidate()
    {
        if (_animator == null)
        {
            _animator = GetComponentInChildren<Animator>();
        }
    }

    private void Update()
    {
        // Rotation toward the square happens only while the Swim flag from the previous frame is
        // set.
        if (_animator.GetBool("Swim"))
        {
            Rotate();
        }
        Move();
        // The flag is set from this frame's movement and read by Rotate in the next frame.
        _animator.SetBool("Swim", (_lastPos - transform.position).magnitude > movingDistance);
        _lastPos = transform.position;
    }

    private void Move()
    {
        if (CurrentSquare == null)
        {
            return;
        }
        // At speed 0.5 and 60 frames a second, each frame closes about 0.8 percent of the
        // remaining gap, so the character slows as it arrives.
        transform.position = Vector3.Lerp(transform.position, CurrentSquare.Position, Time.deltaTime * speed);
    }

    private void Rotate()
    {
        var direction = CurrentSquare.Position - transform.position;
        direction.y = 0;
        if (direction == Vector3.zero)
        {
            return;
        }

        Quaternion toRotation = Quaternion.LookRotation(direction);
        // Turns about five times deltaTime of the way toward the target each frame.
        transform.rotation = Quaternion.Slerp(transform.rotation, toRotation, Time.deltaTime * 5);
    }

    public void Kill()
    {
        _boyState = BoyState.Dead;
        // Stopping a pending EndTurn means a dead character never reports the end of its turn.
        StopAllCoroutines();
        _animator.SetTrigger("Dead");
        PlaySoundBoom();
    }

    public void SetNotBusy()
    {
        // The only way, besides ResetState, to clear the busy flag set by a move, an attack or
        // SayNo.
        _isBusy = false;
    }
}
