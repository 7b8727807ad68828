/*
 * Pairs a device orientation with a rotation or a scale for lookup tables. ScaleByOrientation
 * eases the object's uniform scale toward 1 in portrait and toward the short-over-long screen
 * ratio in landscape. Its orientation source is iosHackOrientation on iPhone and
 * Input.deviceOrientation elsewhere. Once a new target is found, the update flag holds it until
 * the scale snaps.
 */
using UnityEngine;
using System;

[Serializable]
public class DORT {
	public DeviceOrientation deviceOrientation;
	public Quaternion rotation;

	public DORT() {

	}

	public DORT(DeviceOrientation d, Quaternion r) {
		this.deviceOrientation = d;
		this.rotation = r;
	}
}

[Serializable]
public class DOST {
	public DeviceOrientation deviceOrientation;
	public float scale;

	public DOST() {

	}

	public DOST(DeviceOrientation d, float s) {
		this.deviceOrientation = d;
		this.scale = s;
	}

	public override string ToString ()
	{
		return "[DOST] " + deviceOrientation + " " + scale;
	}
}

public class ScaleByOrientation : MonoBehaviour {
	private DOST[] scales;

	bool update;
	[Range(0.000001f, 0.1f)]
	public float snapDiff = 0.05f;
	[Range(0f, 1f)]
	public float speed = 0.1f;

	public DeviceOrientation debugOrientation = DeviceOrientation.Portrait;

	private DeviceOrientation latestDeviceOrientation = DeviceOrientation.Portrait;
	private float targetScale = 1f;
	[System.NonSerialized]
	public DeviceOrientation iosHackOrientation = DeviceOrientation.Portrait;

	void Start () {
		// Landscape scale is the short side over the long side; e.g. 1080 by 1920 gives 0.5625 so
		// the portrait layout fits the rotated screen.
		scales = new DOST[] {
			new DOST(DeviceOrientation.LandscapeLeft, (float)Mathf.Min(Screen.width, Screen.height)/(float)Mathf.Max(Screen.width, Screen.height)),
			new DOST(DeviceOrientation.LandscapeRight, (float)Mathf.Min(Screen.width, Screen.height)/(float)Mathf.Max(Screen.width, Screen.height)),
			new DOST(DeviceOrientation.Portrait, 1f)
		};

		debugOrientation = DeviceOrientation.Portrait;
	}

	/**
	 * First step
	 * Check apear new State and calc new target values - scale
	 **/
	bool SetTargetScale() {
		// While a scale change is under way, new orientations are not checked.
		if (!update) {
			DeviceOrientation orientation = latestDeviceOrientation;
			
			// check iOS
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				if (latestDeviceOrientation != iosHackOrientation) {
					orientation = iosHackOrientation;
				}
			}
			else {
				if (latestDeviceOrientation != Input.deviceOrientation) {
					orientation = Input.deviceOrientation;
				}
			}
			if (orientation == latestDeviceOrientation)
				return false;
	
			// is in scale?	
			foreach (var dost in scales) {
				if (dost.deviceOrientation == orientation) {
					targetScale = dost.scale;
					latestDeviceOrientation = orientation;
					// we found!
					return true;
				}
			}

			// if not in scale
			return false;
		}

		// Only reached while update is true, so it keeps the change going.
		return update;
	}

	/**
	 * Update Target Scale
	 * Second step
	 **/
	void Update () {
		update = SetTargetScale();

		if (update) {
			// Only the x scale is read and all three axes are written, so any non-uniform scale
			// becomes uniform on the first step.
			float s = Mathf.Lerp(transform.localScale.x, targetScale, speed);

			// inside
			if(Mathf.Abs(transform.localScale.x - targetScale) < snapDiff) {
				s = targetScale;
				update = false;
			}

			transform.localScale = new Vector3(s,s,s);
		}
	}
}
