/*
 * Moves one projectile through the InWeapon, Flying and OnTarget states. ShootTo picks the target
 * cell, Shoot starts the flight from the virtual parent, and LateUpdate moves the ammo in a
 * straight line by elapsed time; on arrival it hides the ammo and damages any tentacle on the cell
 * with a blood effect. AmmoPlaced shows the ammo back at the weapon. ShootTo must come before
 * Shoot, which reads the end position ShootTo sets.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    [SerializeField]
    private AudioSource _audioSource, _audioSourceBulk, _audioSourcePaddle, _audioSourceReload;


    private AmmoState _ammoState;

    [SerializeField]
    private float _speed = 4f;
    private Square _lastSquare;

    public void ShootTo(Square square)
    {
        _endPosition = square.transform.position;
        _lastSquare = square;
    }

    [SerializeField]
    private ParticleSystem _blood;

    private void PlaySoundReload()
    {
        // Random.value lies in [0, 1], so each sound plays at a pitch between 1 and 2.
        _audioSourceReload.pitch = 1f + Random.value;
        _audioSourceReload.Play();
    }

    private void PlaySoundShoot()
    {
        _audioSource.pitch = 1f + Random.value;
        _audioSource.Play();
    }

    private void PlaySoundBulk()
    {
        _audioSourceBulk.pitch = 1f + Random.value;
        _audioSourceBulk.Play();
    }

    private void PlaySoundPaddle()
    {
        _audioSourcePaddle.pitch = 1f + Random.value;
        _audioSourcePaddle.Play();
    }

    private float _targetTime;
    private float _flyedTime;
    private Vector3 _daWay;
    private Vector3 _startPosition;
    private Vector3 _endPosition;

    [SerializeField]
    private Transform _ammoTransform;
    [SerializeField]
    private Transform _virtualParent;

    public void Shoot()
    {
        PlaySoundShoot();
        _ammoTransform.rotation = _virtualParent.rotation;
        _daWay = _virtualParent.position - _endPosition;
        // Only the length of the start-to-end vector is used: 8 units at speed 4 gives a 2 s
        // flight.
        _targetTime = _daWay.magnitude / _speed;
        _startPosition = _virtualParent.transform.position;
        _flyedTime = 0f;
        _ammoState = AmmoState.Flying;
    }

    public void AmmoPlaced()
    {
        _ammoState = AmmoState.InWeapon;
        _ammoTransform.gameObject.SetActive(true);
        PlaySoundReload();
    }

    private void OnAmmoHitedTarget()
    {
        PlaySoundBulk();
        // The tentacle is read at arrival, so one placed or removed during the flight decides the
        // outcome.
        if (_lastSquare.Tentacle != null)
        {
            _lastSquare.Tentacle.Damage();
            _blood.transform.position = _lastSquare.Position;
            // Stopping first restarts the effect even if the previous one is still playing.
            _blood.Stop();
            _blood.Play();
        }
    }

    private bool _locked;

    /// <summary>
    /// Runs in LateUpdate so the ammo follows the virtual parent's position after this frame's
    /// Update moves.
    /// </summary>
    private void LateUpdate()
    {
        switch (_ammoState)
        {
            case AmmoState.InWeapon:
                _ammoTransform.position = _virtualParent.position;
                _ammoTransform.rotation = _virtualParent.rotation;
                break;
            case AmmoState.Flying:
                // Arrival is checked before the lerp, so a zero-length shot with a target time of
                // 0 lands on its first frame and never divides by zero.
                _flyedTime += Time.deltaTime;
                if (_flyedTime >= _targetTime)
                {
                    _ammoState = AmmoState.OnTarget;
                    _ammoTransform.gameObject.SetActive(false);
                    OnAmmoHitedTarget();
                    break;
                }
                _ammoTransform.position = Vector3.Lerp(_startPosition, _endPosition, _flyedTime / _targetTime);
                break;
            case AmmoState.OnTarget:
                break;
            default:
                break;
        }
    }
}
