/*
 * Links a weapon part to its Tentacle; KillOnSquere asks GameManager to kill on the cell that
 * tentacle currently holds.
 */
using UnityEngine;

public class TentacleWeapon : MonoBehaviour
{
    [SerializeField]
    private Tentacle _tentacle;

    private void OnValidate()
    {
        if (_tentacle == null)
        {
            _tentacle = GetComponentInParent<Tentacle>();
        }
    }

    public void SetOwnerTentacle(Tentacle tentacle)
    {
        _tentacle = tentacle;
    }

    public void KillOnSquere()
    {
        SingletonMonobeh<GameManager>.Instance.KillOnSquere(_tentacle.Square);
    }
}
