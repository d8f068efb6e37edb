using UnityEngine;

/// <summary>
/// A flash on a widget: StartEffect shows it at full alpha at once, then it fades out at _fSpeed
/// alpha a second and stays hidden until the next call. A call during a fade starts it again from
/// full.
/// </summary>
public class Auto_Alpha : MonoBehaviour
{
	public UIWidget _widget;

	public float _fSpeed = 1f;

	float _fAlpha;

	/// <summary>
	/// Hidden until the first effect. A mode can call StartEffect in the same step that wakes this
	/// object, so a flash started before Awake is kept.
	/// </summary>
	void Awake()
	{
		_widget.alpha = _fAlpha;
	}

	public void StartEffect()
	{
		_fAlpha = 1f;
		_widget.alpha = _fAlpha;
	}

	void Update()
	{
		if (_fAlpha <= 0f) return;

		_fAlpha -= Time.deltaTime * _fSpeed;
		if (_fAlpha < 0f) _fAlpha = 0f;
		_widget.alpha = _fAlpha;
	}
}
