using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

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

	protected static T Add<T> (string name = "obj", Transform parent = null) where T : Component { return AppScene.Add<T> (name, parent); }

	protected static void Tap (Component c) { c.GetComponent<Button> ().OnPointerClick (); }

	protected static List<string> Logged (string start) { return UnityHost.log.Where (l => l.StartsWith (start)).ToList (); }

	protected static void WaitFor (Func<bool> done) {
		for (int i = 0; i < 500 && !done (); i++) {
			Thread.Sleep (10);
			UnityHost.Frame ();
		}
	}
}
