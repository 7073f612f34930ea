/*
 * Destroys its object once the summed fixed-step time exceeds BulletLife seconds, which defaults
 * to three.
 */
using UnityEngine;

public class bulletParentDestroyer : MonoBehaviour
{
	private float _currentLife;

	public float BulletLife = 3f;

	private void FixedUpdate()
	{
		_currentLife += Time.deltaTime;
		if (_currentLife > BulletLife)
			Destroy(gameObject);
	}
}
