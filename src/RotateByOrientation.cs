/*
 * Eases the object's local z rotation toward an angle for the current orientation: portrait 0
 * degrees, landscape left -90 and landscape right 90. On iPhone the orientation comes from
 * iosHackOrientation, elsewhere from Input.deviceOrientation. Orientations not in the table, such
 * as face up, are ignored and the last one is kept.
 */
using UnityEngine;

public class RotateByOrientation : MonoBehaviour {

	DORT[] rotatesFor2D = new DORT[] {
		new DORT(DeviceOrientation.LandscapeLeft, Quaternion.Euler(0f, 0f, -90f)), 
		new DORT(DeviceOrientation.LandscapeRight, Quaternion.Euler(0f, 0f, 90f)), 
		new DORT(DeviceOrientation.Portrait, Quaternion.Euler(0f, 0f, 0f))
	};

	public float snapAngle = 1f;
	[Range(0f, 1f)]
	public float speed = 0.1f;

	public DeviceOrientation debugOrientation = DeviceOrientation.Portrait;

	private DeviceOrientation latestDeviceOrientation = DeviceOrientation.Portrait;
	[System.NonSerialized]
	public DeviceOrientation iosHackOrientation = DeviceOrientation.Portrait;
	private Quaternion targetRotation = Quaternion.identity;

	void Start () {
		debugOrientation = DeviceOrientation.Portrait;
	}

	bool update;
	/**
	 * First step
	 * Check apear new State and calc new target values - rotation
	 **/
	bool SetTargetRotation() {
		// While a turn is under way, new orientations are not checked; update stays true until the
		// rotation snaps.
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


			foreach (var rotate in rotatesFor2D) {
				if (rotate.deviceOrientation == orientation) {
					latestDeviceOrientation = orientation;
					targetRotation = rotate.rotation;
					return true;
				}
			}

			// if not in rotations
			return false;
		}
		
		return update;
	}

	/**
	 * Update Target Rotation
	 * Second step
	 **/
	void Update () {
		update = SetTargetRotation();

		if (update) {
			// Each frame closes speed of the remaining angle; at 0.1, a 90 degree turn falls under
			// a snapAngle of 1 after about 43 frames.
			transform.localRotation = Quaternion.Lerp(transform.localRotation, targetRotation, speed);

			// inside
			if(Quaternion.Angle(transform.localRotation, targetRotation) < snapAngle) {
				transform.localRotation = targetRotation;
				update = false;
			}
		}
	}
}
