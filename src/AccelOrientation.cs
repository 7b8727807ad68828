/*
 * On iPhone only, polls the accelerometer every refreshTime seconds and turns tilt into an angle.
 * That angle is matched against three orientation bands, and the matching DeviceOrientation is
 * written into iosHackOrientation on sibling rotate, scale and show components. Those components
 * read that field instead of Input.deviceOrientation on iPhone. On any other platform the
 * component removes itself in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AccelOrientation : MonoBehaviour {

	public GameObject debug;
	public Text debugText;

	public float refreshTime = 0.1f;

	private RotateByOrientation rotateByOrientation;
	private ScaleByOrientation scaleByOrientation;
	private ShowByOrientation showByOrientation;

	private Dictionary<Orientation, Vector2> limits;
	[SerializeField]
	private Orientation activeOrientation = Orientation.PORTARIT;

	void Start() {
		if (Application.platform != RuntimePlatform.IPhonePlayer) {
			Destroy (this);
			return;
		}

		// Bands are in degrees and exclusive at both ends; angles in the gaps, 35 to 65 and 115 to
		// 145, keep whatever orientation is active, so small wobbles near a boundary do not flip
		// it.
		limits = new Dictionary<Orientation, Vector2> ();
		limits.Add (Orientation.RIGHT, new Vector2 (0f, 35f));
		limits.Add (Orientation.PORTARIT, new Vector2 (65f, 115f));
		limits.Add (Orientation.LEFT, new Vector2 (145f, 180f));

		rotateByOrientation = GetComponent<RotateByOrientation> ();
		scaleByOrientation = GetComponent<ScaleByOrientation> ();
		showByOrientation = GetComponent<ShowByOrientation> ();

		if (showByOrientation == null && scaleByOrientation == null && rotateByOrientation == null && debug == null)
			Destroy (this);

		StartCoroutine (UpdateRotation ());
	}

	void OnDisable () {
		StopAllCoroutines ();
	}

	/// <summary>
	/// OnEnable runs before Start on first enable, so the first poll can see limits still null;
	/// UpdateRotation handles that by waiting and retrying.
	/// </summary>
	void OnEnable () {
		StopAllCoroutines ();
		StartCoroutine (UpdateRotation ());
	}

	IEnumerator UpdateRotation ()
	{
		yield return new WaitForSeconds (refreshTime);

		if (limits == null || limits.Count == 0) {
			yield return new WaitForSeconds (refreshTime);
			StartCoroutine (this.UpdateRotation ());
			yield break;
		}
		
		// Held upright, acceleration is about (0, -1, 0): yzmag is 1, zrot is 0 and zangle is 90,
		// which is PORTARIT. With x 0.9 and yzmag about 0.44, zrot is about 64 degrees and zangle
		// about 26, which is RIGHT.
		float yzmag = Mathf.Sqrt (Mathf.Pow (Input.acceleration.y, 2) + Mathf.Pow (Input.acceleration.z, 2));
		float zrot = Mathf.Atan2 (Input.acceleration.x, yzmag);

		var zangle = -zrot * Mathf.Rad2Deg + 90f;
		if (debug != null) {
			debug.transform.eulerAngles = new Vector3(0f, 0f, zangle);
		}

		if (debugText != null) {
			debugText.text = activeOrientation.ToString() + "\n" + zangle;
		}

		foreach (KeyValuePair<Orientation, Vector2> limit in limits) {

			if (limit.Key != activeOrientation) {
				Vector2 v = limit.Value;
				if(v.x < zangle && v.y > zangle) {
					UpdateOrientations(limit.Key);
				}
			}
		}

		// Each pass starts a fresh coroutine instead of looping, so a single poll chain runs;
		// OnEnable stops any old chain first.
		StartCoroutine (UpdateRotation ());
	}

	void UpdateOrientations (Orientation newOrientation) {
		if (activeOrientation == newOrientation)
			return;

		activeOrientation = newOrientation;

		// PORTARIT has no case and keeps this Portrait default.
		DeviceOrientation d = DeviceOrientation.Portrait;
		switch (newOrientation) {
		case Orientation.LEFT:
			d = DeviceOrientation.LandscapeLeft;
			break;
		case Orientation.RIGHT:
			d = DeviceOrientation.LandscapeRight;
			break;
		}

		if (rotateByOrientation != null)
			rotateByOrientation.iosHackOrientation = d;

		if (scaleByOrientation != null)
			scaleByOrientation.iosHackOrientation = d;

		if (showByOrientation != null)
			showByOrientation.iosHackOrientation = d;
	}

	enum Orientation {
		LEFT, PORTARIT, RIGHT
	}
}
