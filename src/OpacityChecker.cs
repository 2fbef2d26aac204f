/*
 * Sets a sprite's alpha each frame from how far the target sits vertically relative to this
 * object.
 */
using UnityEngine;

public class OpacityChecker : MonoBehaviour
{
	[SerializeField] private Transform _target;
	
	[SerializeField] private SpriteRenderer _spriteRenderer;
	
	public float offset = 1;

	void Update ()
	{
		var c = _spriteRenderer.color;
		var targetPositionY = _target.position.y;
		// With this object at y 2, offset 1 and the target at y 1.5, alpha is 0.5.
		c.a = ( targetPositionY - ( transform.position.y - offset ) );
		_spriteRenderer.color = c;
	}
}
