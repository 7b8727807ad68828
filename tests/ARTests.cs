/*
 * Checks the loader that places a flat's model under the image target, and the component that
 * applies the AR camera settings. Each test builds the app through Scene(), which has already run
 * 0.5 s of frames. It then drives the loader or the settings and advances UnityHost time with
 * Frame or Run. Results are compared as strings, either from Models or from the '> Load Obj' lines
 * in the log.
 */
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;

public class ARTests : SceneTest {
	/// <summary>
	/// Lists every mesh renderer under the target by its parent's name, adding " hidden" when the
	/// renderer is disabled. A clone thus reads "FlatGarden(Clone)" or "FlatGarden(Clone) hidden",
	/// and an empty array means nothing is loaded.
	/// </summary>
	static string[] Models (AppScene s) {
		return s.target.GetComponentsInChildren<MeshRenderer> ().Select (m => m.transform.parent.name + (m.enabled ? "" : " hidden")).ToArray ();
	}

	[Fact]
	public void TheLoaderShowsTheDefaultModelThenReplacesItByName () {
		var s = Scene ();
		// The target's CurrentStatus still holds the enum's first value, NOT_FOUND, so the default
		// model loaded at start is expected to be hidden.
		Assert.Equal (new[] { "FlatGarden(Clone) hidden" }, Models (s));
		// With the target tracked, the next model is expected to show.
		s.target.CurrentStatus = TrackableBehaviour.Status.EXTENDED_TRACKED;
		s.loader.LoadObjectByName ("FlatPenthouse");
		UnityHost.Frame ();
		// One frame is not enough: the old model is still in place, so the replacement lands
		// during the following 0.5 s.
		Assert.Equal (new[] { "FlatGarden(Clone) hidden" }, Models (s));
		UnityHost.Run (0.5f);
		Assert.Equal (new[] { "FlatPenthouse(Clone)" }, Models (s));
		// Destroying takes effect at once, with no frame in between.
		s.loader.DestroyLoadedObject ();
		Assert.Empty (Models (s));
	}

	[Fact]
	public void LoadObjectClampsTheIndexAndSkipsTheLoadedOne () {
		var s = Scene ();
		// Clearing the log drops the default model's load, so only the loads made by this test are
		// counted.
		UnityHost.log.Clear ();
		// With two flats the test expects -3 to clamp to index 0, the garden that is already
		// loaded, so nothing is logged. StepObject(5) from 0 then clamps to 1 and loads the
		// penthouse.
		s.loader.LoadObject (-3);
		s.loader.StepObject (5);
		UnityHost.Run (0.5f);
		Assert.Equal (new[] { "FlatPenthouse(Clone) hidden" }, Models (s));
		// Index 1 is the loaded penthouse, so LoadObject(1) is expected to be skipped, and only
		// the step back to the garden adds a load.
		s.loader.LoadObject (1);
		s.loader.StepObject (-1);
		UnityHost.Run (0.5f);
		// A line such as "> Load Obj: FlatPenthouse ..." splits on spaces into ">", "Load", "Obj:"
		// and "FlatPenthouse", so element 3 is the model name.
		Assert.Equal (new[] { "FlatPenthouse", "FlatGarden" }, Logged ("> Load Obj").Select (l => l.Split (' ')[3]));
		// A step forward and a step back in the same frame end at the garden, still hidden because
		// the target was never marked as tracked.
		s.loader.StepObject (1);
		s.loader.StepObject (-1);
		UnityHost.Run (1f);
		Assert.Equal (new[] { "FlatGarden(Clone) hidden" }, Models (s));
	}

	[Fact]
	public void CameraSettingsApplyOnTheFirstUpdateOnly () {
		var camera = new GameObject ("ARCamera");
		camera.AddComponent<VuforiaBehaviour> ();
		var setup = camera.AddComponent<ARSetups> ();
		setup.flashLight = true;
		setup.focusMode = CameraDevice.FocusMode.FOCUS_MODE_MACRO;
		setup.pixelFormat = Image.PIXEL_FORMAT.RGB888;
		// After 0.04 s of frames the settings are expected on the shared CameraDevice.Instance,
		// which keeps the last value each setter was given.
		UnityHost.Run (0.04f);
		var device = CameraDevice.Instance;
		Assert.True (device.torch);
		Assert.Equal (CameraDevice.FocusMode.FOCUS_MODE_MACRO, device.focusMode);
		Assert.Equal (Image.PIXEL_FORMAT.RGB888, device.frameFormat);
		// Swapping the flashlight turns the torch off at once. The new focus mode is expected to
		// be ignored, because the settings are applied on the first update only.
		setup.SwapFlashLight ();
		setup.focusMode = CameraDevice.FocusMode.FOCUS_MODE_NORMAL;
		UnityHost.Run (0.04f);
		Assert.False (device.torch);
		Assert.Equal (CameraDevice.FocusMode.FOCUS_MODE_MACRO, device.focusMode);
	}
}
