/*
 * Pushes the object along its forward axis when enabled, then destroys it on any collision or once
 * BulletLife seconds have passed.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
	public float shootForce = 400;
	
	private float _currentLife;
	public float BulletLife = 3f;

	private void OnEnable()
	{
		GetComponent<Rigidbody>().AddForce(transform.forward * shootForce);
	}

	private void Destroy()
	{
		Destroy(gameObject);
	}

	private void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so this sums simulated
		// seconds.
		_currentLife += Time.deltaTime;
		if(_currentLife > BulletLife)
			Destroy(gameObject);
	}

	private void OnCollisionEnter(Collision col)
	{
		Destroy(gameObject);
	}
}
