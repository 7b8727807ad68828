// Stand-in for the Vuforia AR SDK (a camera device), not Vuforia itself: only the members the scripts call.
// VuforiaBehaviour calls the trackables-updated callbacks each frame; the host sets a target's CurrentStatus.
using System;
using UnityEngine;

namespace Vuforia {
	public class VuforiaBehaviour : MonoBehaviour {
		Action callbacks;
		public void RegisterTrackablesUpdatedCallback (Action callback) { callbacks += callback; }
		void Update () { callbacks?.Invoke (); }
	}

	/// <summary>The device camera: reports the torch, focus mode and frame format it is set to.</summary>
	public class CameraDevice {
		public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_MACRO }

		public static CameraDevice Instance { get; } = new CameraDevice ();
		public bool torch { get; private set; }
		public FocusMode focusMode { get; private set; }
		public Image.PIXEL_FORMAT frameFormat { get; private set; }

		public bool SetFlashTorchMode (bool on) { torch = on; return true; }
		public bool SetFocusMode (FocusMode mode) { focusMode = mode; return true; }
		public bool SetFrameFormat (Image.PIXEL_FORMAT format, bool enabled) { frameFormat = format; return true; }
	}

	public class Image {
		public enum PIXEL_FORMAT { UNKNOWN_FORMAT = 0, RGB565, RGB888, GRAYSCALE, RGBA8888 }
	}

	public class TrackableBehaviour : MonoBehaviour {
		public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }
		public Status CurrentStatus;
	}

	public class ImageTargetBehaviour : TrackableBehaviour {
	}
}
