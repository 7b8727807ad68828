using System;
using UnityEngine;

// Each test starts from a cleared scene; the stand-in's state is static, so tests run one at a time.
public abstract class SceneTest : IDisposable {
	protected SceneTest () { UnityHost.Clear (); }
	public void Dispose () { UnityHost.Clear (); }

	/// <summary>The example's scene after it has loaded and opened the apartment list.</summary>
	protected static AppScene Scene (string serviceUri = null, string secret = "s") {
		var s = AppScene.Build (serviceUri, secret);
		UnityHost.Run (0.5f);
		return s;
	}
}
