/*
 * Turns target objects on or off by device orientation. Each target lists the orientations that
 * enable it and those that disable it; when both lists match, disable wins, and orientations in
 * neither list leave the object as it is. Targets are re-evaluated at start, on enable and
 * whenever the orientation changes.
 */
using UnityEngine;

[System.Serializable]
public class ShowHideTarget {
	public GameObject target;
	public DeviceOrientation[] enable;
	public DeviceOrientation[] disable;
}

public class ShowByOrientation : MonoBehaviour {

	[SerializeField]
	public ShowHideTarget[] targets;

	public DeviceOrientation debugOrientation = DeviceOrientation.Portrait;

	private DeviceOrientation latestDeviceOrientation = DeviceOrientation.Portrait;
	[System.NonSerialized]
	public DeviceOrientation iosHackOrientation = DeviceOrientation.Portrait;

	void Start () {
		debugOrientation = Input.deviceOrientation;
		// Starts from the reported device orientation on every platform; on iPhone the next Update
		// switches to iosHackOrientation if the two differ.
		latestDeviceOrientation = Input.deviceOrientation;

		EnableDisable ();
	}

	void OnEnable () {
		EnableDisable ();
	}

	void EnableDisable () {
		bool active = false;
		foreach (var target in targets) {
			// The object's current active state is the default when neither list names the
			// orientation.
			active = target.target.activeSelf;

			foreach (var enableOrient in target.enable) {
				if(enableOrient == latestDeviceOrientation) {
					active = true;
				}
			}

			foreach (var disableOrient in target.disable) {
				if(disableOrient == latestDeviceOrientation) {
					active = false;
				}
			}

			target.target.SetActive(active);
		}
	}

	void Update () {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			if (latestDeviceOrientation != iosHackOrientation) {
				latestDeviceOrientation = iosHackOrientation;
				EnableDisable ();
			}
		}
		else {
			if (latestDeviceOrientation != Input.deviceOrientation) {
				latestDeviceOrientation = Input.deviceOrientation;
				EnableDisable ();
			}
		}
	}
}
