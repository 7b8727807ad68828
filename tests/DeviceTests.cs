/*
 * Checks the components that react to the device: layout rotation, scale and visibility driven by
 * Input.deviceOrientation, and an accelerometer-driven orientation on iPhone. It also covers the
 * panorama viewer (drags, glide, auto rotation, skyboxes, render texture, pinch and gyro) and a
 * gyro-driven camera. Tests set the static Input and Application values and advance time with
 * UnityHost.Frame or Run. Rotations are compared by angle, so equal rotations with different Euler
 * forms still match.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class DeviceTests : SceneTest {
	/// <summary>
	/// Angle in degrees between the local rotation and a pure z rotation. A result of 0 means the
	/// transform sits exactly at z, and comparing quaternions keeps -90 and 270 from reading as
	/// different.
	/// </summary>
	static float Angle (Transform t, float z) { return Quaternion.Angle (t.localRotation, Quaternion.Euler (0f, 0f, z)); }

	[Fact]
	public void TheLayoutRotatesScalesAndShowsByTheDeviceOrientation () {
		var layout = Add<RotateByOrientation> ("Layout");
		layout.gameObject.AddComponent<ScaleByOrientation> ();
		var landscapeOnly = Add<Text> ("LandscapeOnly", layout.transform).gameObject;
		var closedPage = new GameObject ("ClosedPage");
		closedPage.SetActive (false);
		var inClosedPage = Add<Text> ("InClosedPage", closedPage.transform).gameObject;
		// The first target shows in either landscape and hides in portrait. The second has empty
		// lists and sits under an inactive page, and the test later expects its own active flag to
		// still be true.
		layout.gameObject.AddComponent<ShowByOrientation> ().targets = new[] { new ShowHideTarget {
			target = landscapeOnly,
			enable = new[] { DeviceOrientation.LandscapeLeft, DeviceOrientation.LandscapeRight },
			disable = new[] { DeviceOrientation.Portrait } },
			new ShowHideTarget { target = inClosedPage, enable = new DeviceOrientation[0], disable = new DeviceOrientation[0] } };
		UnityHost.Frame ();
		// Before any orientation is set, the landscape-only text is expected to be hidden.
		Assert.False (landscapeOnly.activeSelf);
		Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
		UnityHost.Frame ();
		// One frame in, the layout is partway to -90° about z, between 1° and 89° off, so the turn
		// is animated rather than set at once.
		Assert.InRange (Angle (layout.transform, -90f), 1f, 89f);
		Assert.True (landscapeOnly.activeSelf);
		Assert.True (inClosedPage.activeSelf);
		UnityHost.Run (2f);
		// Two seconds finish the turn exactly, and the x scale becomes 1080 / 1920 = 0.5625.
		Assert.Equal (0f, Angle (layout.transform, -90f));
		Assert.Equal (1080f / 1920f, layout.transform.localScale.x);
		Input.deviceOrientation = DeviceOrientation.LandscapeRight;
		UnityHost.Run (2f);
		// Landscape right turns the layout the other way, to +90°.
		Assert.Equal (0f, Angle (layout.transform, 90f));
	}

	/// <summary>
	/// Builds a gravity vector for a tilt in degrees, with 90 as upright. For example, 90 gives (0,
	/// -1, 0), 160 gives r = -70° and about (-0.94, -0.34, 0), and 20 gives about (0.94, -0.34, 0).
	/// </summary>
	static void Tilt (float degrees) {
		float r = (90f - degrees) * Mathf.Deg2Rad;
		Input.acceleration = new Vector3 (System.MathF.Sin (r), -System.MathF.Cos (r), 0f);
	}

	[Fact]
	public void OnIPhoneTheTiltTurnsTheLayoutWithAGapThatKeepsIt () {
		// On a platform other than iPhone, no AccelOrientation is expected to remain after a
		// frame.
		Add<AccelOrientation> ("Elsewhere");
		UnityHost.Frame ();
		Assert.Null (Object.FindObjectOfType (typeof (AccelOrientation)));

		Application.platform = RuntimePlatform.IPhonePlayer;
		var accel = Add<AccelOrientation> ("Layout");
		var rotate = accel.gameObject.AddComponent<RotateByOrientation> ();
		accel.debug = new GameObject ("Debug");
		accel.debugText = Add<Text> ("DebugText");
		// A 160° tilt reads as LEFT and turns the layout to -90°. The debug text starts with the
		// side and the angle, and the debug object is turned to that angle about z within 1°.
		Tilt (160f);
		UnityHost.Run (2f);
		Assert.Equal (0f, Angle (rotate.transform, -90f));
		Assert.StartsWith ("LEFT\n160", accel.debugText.text);
		Assert.Equal (160f, accel.debug.transform.eulerAngles.z, 1f);
		// A 130° tilt still reads as left, because the gap between the two sides keeps the last
		// orientation until the tilt clearly crosses over, as 20° does.
		Tilt (130f);
		UnityHost.Run (2f);
		Assert.Equal (0f, Angle (rotate.transform, -90f));
		Tilt (20f);
		UnityHost.Run (2f);
		Assert.Equal (0f, Angle (rotate.transform, 90f));
	}

	/// <summary>
	/// The root stays inactive while every field is set, so the panorama has them all when the root
	/// is activated and a frame runs.
	/// </summary>
	static Panorama NewPanorama (bool renderTexture) {
		var root = new GameObject ("Panorama");
		root.SetActive (false);
		var pano = Add<Panorama> ("Pano", root.transform);
		pano.panoCam = Add<Camera> ("PanoCam", root.transform);
		pano.rawImage = Add<RawImage> ("View", root.transform);
		pano.skybox = pano.panoCam.gameObject.AddComponent<Skybox> ();
		pano.skyboxZ = new[] { new Material (), new Material (), new Material () };
		pano.useRenderTexture = renderTexture;
		pano.autoRotateDirection = new Vector2 (10f, 0f);
		root.SetActive (true);
		UnityHost.Frame ();
		return pano;
	}

	[Fact]
	public void DraggingTurnsThePanoramaWhichGlidesOnAndAutoRotatesWhenIdle () {
		var pano = NewPanorama (false);
		// Without a render texture, the raw image is expected to be fully transparent.
		Assert.Equal (0f, pano.rawImage.color.a);
		var cam = pano.panoCam.transform;
		pano.OnBeginDrag (new PointerEventData ());
		pano.OnDrag (new PointerEventData { delta = new Vector2 (100f, 0f) });
		// A 100 px drag to the right lowers the camera yaw by 100 / 400 × 0.254 × 53 ≈ 3.37°, to
		// about 356.63 once wrapped into 0–360.
		Assert.Equal (360f - 100f / 400f * 0.254f * 53f, cam.eulerAngles.y, 3f);
		pano.OnEndDrag (new PointerEventData ());
		UnityHost.Run (1.5f);
		float glided = cam.eulerAngles.y;
		// After release the turn carries on: 1.5 s later the yaw is expected to be between 341 and
		// 342, about 15° past where the drag left it.
		Assert.InRange (glided, 341f, 342f);
		UnityHost.Run (6f);
		// The test expects the yaw to hold within 0.01° over the next 6 s, then the idle auto
		// rotation to lower it by 15° to 35° in the 3 s after.
		Assert.Equal (glided, cam.eulerAngles.y, 0.01f);
		UnityHost.Run (3f);
		Assert.InRange (cam.eulerAngles.y, glided - 35f, glided - 15f);

		// Indexes outside the three materials clamp: 5 picks the last one and -1 the first.
		pano.ChangeSkyBox (5);
		Assert.Same (pano.skyboxZ[2], pano.skybox.material);
		pano.ChangeSkyBox (-1);
		Assert.Same (pano.skyboxZ[0], pano.skybox.material);
		// A field of view changed to 40 is expected to be back at 53 after the camera and the
		// object are switched off and on.
		pano.panoCam.fieldOfView = 40f;
		pano.DisableCamera ();
		Assert.False (pano.panoCam.gameObject.activeSelf);
		pano.EnableCamera ();
		pano.gameObject.SetActive (false);
		pano.gameObject.SetActive (true);
		Assert.Equal (53f, pano.panoCam.fieldOfView);
	}

	[Fact]
	public void TheRenderTextureModeAndTheGyroModeIgnoringDrags () {
		// In render-texture mode the camera draws into a 540-wide texture, and the raw image shows
		// that same texture.
		var pano = NewPanorama (true);
		Assert.Equal (540, pano.panoCam.targetTexture.width);
		Assert.Same (pano.panoCam.targetTexture, pano.rawImage.texture);
		// A pinch of 400 px is expected to appear in the log as 2.54 cm.
		pano.OnPinch (new PinchRotateEventData { delta = 400f });
		Assert.Contains ("Pinch [cm] 2.54", UnityHost.log);

		// With the gyro on, drags are expected to leave the yaw at 0.
		pano.GyroEnabled = true;
		pano.OnBeginDrag (new PointerEventData ());
		pano.OnDrag (new PointerEventData { delta = new Vector2 (100f, 0f) });
		Assert.Equal (0f, pano.panoCam.transform.eulerAngles.y);
	}

	[Fact]
	public void TheGyroCameraFollowsTheAttitudeAndFreezingDampsIt () {
		Input.gyro.enabled = true;
		var gyro = Add<GyroHMD> ("Camera");
		UnityHost.Frame ();
		// One frame after start, the camera is still 30° to 40° from 90° about x, and one second
		// later it is within 1°, so it eases toward the attitude.
		Assert.InRange (Quaternion.Angle (gyro.transform.rotation, Quaternion.Euler (90f, 0f, 0f)), 30f, 40f);
		UnityHost.Run (1f);
		Assert.Equal (0f, Quaternion.Angle (gyro.transform.rotation, Quaternion.Euler (90f, 0f, 0f)), 1f);
		// While frozen, a new attitude of 90° about z moves the camera only 3° to 4° from
		// freezeRotation within a second, so the gyro is damped rather than followed.
		gyro.freeze = true;
		Input.gyro.attitude = Quaternion.Euler (0f, 0f, 90f);
		UnityHost.Run (1f);
		Assert.InRange (Quaternion.Angle (gyro.transform.rotation, gyro.freezeRotation), 3f, 4f);
	}
}
