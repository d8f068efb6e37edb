using UnityEngine;

/// <summary>
/// A thrown shuriken: flies along its own forward axis until it sticks in a target board, which
/// scores it, or is removed after _fLifeTime seconds.
/// </summary>
public class Auto_Shuriken : MonoBehaviour
{
	/// <summary>
	/// Units a second for each unit of throw strength.
	/// </summary>
	public float _fSpeedScale = 300f;
	public float _fLifeTime = 3f;

	float _fSpeed;
	bool _bIsStuck;

	/// <summary>
	/// Stores the throw strength (kept within 2..20); the direction is read while flying, after
	/// the thrower has set the rotation.
	/// </summary>
	public void SetShuriken(float p_fSpeed)
	{
		_fSpeed = Mathf.Clamp(p_fSpeed, 2f, 20f) * _fSpeedScale;
	}

	void Update()
	{
		if (_bIsStuck) return;

		transform.localPosition += transform.localRotation * Vector3.forward * _fSpeed * Time.deltaTime;

		_fLifeTime -= Time.deltaTime;
		if (_fLifeTime <= 0f)
			Destroy(gameObject);
	}

	void OnTriggerEnter(Collider other)
	{
		if (_bIsStuck || other.tag != "TargetBoard") return;

		Auto_TargetBoard p_scrBoard = other.GetComponent<Auto_TargetBoard>();
		if (p_scrBoard == null) return;

		// It rides along with the board from now on and goes when the board goes.
		_bIsStuck = true;
		transform.parent = other.transform;
		p_scrBoard.Hit_Shuriken(transform);
	}
}
