/*
 * Applies camera settings once for Vuforia. Start registers a callback with the scene's
 * VuforiaBehaviour, and the first trackables update sets the torch, the focus mode and, if chosen,
 * the frame format. After that, isSetuped makes every later update a no-op.
 */
using UnityEngine;
using Vuforia;

public class ARSetups : MonoBehaviour {

	private bool isSetuped = false;

	[Tooltip ("Set flashlight on start?")]
	public bool flashLight;

	[Tooltip ("What kind focus mode?")]
	public CameraDevice.FocusMode focusMode;

	[Tooltip ("What is pixel format the AR camera?")]
	public Image.PIXEL_FORMAT pixelFormat;

	void Start () {
		var vuforia = (VuforiaBehaviour)FindObjectOfType (typeof (VuforiaBehaviour));

		if (vuforia) {
			vuforia.RegisterTrackablesUpdatedCallback (OnTrackablesUpdated);
		}
	}

	public void SwapFlashLight() {
		flashLight = !flashLight;
		CameraDevice.Instance.SetFlashTorchMode (flashLight);
	}

	void OnTrackablesUpdated() {
		if (!isSetuped) {
			CameraDevice.Instance.SetFlashTorchMode (flashLight);
			CameraDevice.Instance.SetFocusMode(focusMode);
			// An unknown pixel format is treated as unset and the frame format is left alone.
			if (pixelFormat != Image.PIXEL_FORMAT.UNKNOWN_FORMAT) {
				CameraDevice.Instance.SetFrameFormat(pixelFormat, true);
			}
			isSetuped = true;
		}
	}
}
