/*
 * Each frame the gyro is enabled, turns the object to follow the gyroscope attitude, easing by
 * rotationSpeedSmooth. While frozen, the target stays near the rotation captured when freeze was
 * set, moving only freezeLimit of the way toward the live attitude.
 */
using UnityEngine;

public class GyroHMD : MonoBehaviour {

	Quaternion targetRotation = Quaternion.identity;

	[SerializeField]
	private bool m_freeze = false;

	public Quaternion freezeRotation = Quaternion.Euler (0f, 0f, 0f);
	public float freezeLimit = 0.04f;
	public float rotationSpeedSmooth = 0.6f;

	public bool freeze {
		get {
			return m_freeze;
		}
		set {
			m_freeze = value;
			if (m_freeze)
				freezeRotation = transform.rotation;
		}
	}

	void Update () {
		if (!Input.gyro.enabled)
			return;

		// Flipping z and w turns the gyro's right-handed attitude into Unity's left-handed frame,
		// and the 90 degree x turn makes an upright device look forward.
		targetRotation = Quaternion.Euler (90, 0, 0) * new Quaternion (Input.gyro.attitude.x, Input.gyro.attitude.y, -Input.gyro.attitude.z, -Input.gyro.attitude.w);

		if (freeze) {
			targetRotation = Quaternion.Lerp (freezeRotation, targetRotation, freezeLimit);
		}

		transform.rotation = Quaternion.Lerp (transform.rotation, targetRotation, rotationSpeedSmooth);
	}
}
