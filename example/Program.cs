// The start: builds the app's scene, runs its frames and acts as a user would, printing after each step
// what the screen would show. Every printed value is read from the scene's objects.
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

static class Program {
	/// <summary>
	/// The mail service checks the request path against the SHA-1 of its own secret plus the email,
	/// so it and MarkerWebService must get this same value or the reply is a 403.
	/// </summary>
	const string Secret = "example-secret";

	static int Main () {
		// Disposing at the end of Main closes the listener.
		using var mail = new MarkerMailService (Secret, "http://marker.example/#try-it-yourself");
		var scene = AppScene.Build (mail.ServiceUri, Secret);
		// 0.5 seconds of 0.02-second frames is 25 frames.
		UnityHost.Run (0.5f);
		Show ("The app has started: the apartment list", scene);

		var rows = scene.list.targetTransform.GetComponentsInChildren<ApartmentListElement> ();
		// false sorts before true, so the not-downloaded Garden Flat row is tapped first and the
		// Penthouse second.
		foreach (var row in rows.OrderBy (r => r.data.downloaded)) {
			row.GetComponent<Button> ().OnPointerClick ();
			UnityHost.Run (0.3f);
			Show ("Tapped the row " + row.name, scene);
		}

		scene.list.openApartmentDetailsButton.OnPointerClick ();
		UnityHost.Run (0.5f);
		Show ("Tapped the details button", scene);

		UnityHost.PressKey (KeyCode.Escape);
		// PressKey put Escape in keysNext; this Frame moves it to keysDown, so GetKeyDown sees it
		// for this one frame only.
		UnityHost.Frame ();
		Show ("Pressed the device back key", scene);

		scene.marker.SetEmailAddr ("guest@example.com");
		scene.marker.SendData ();
		// Polls at most 500 times at 10 ms, about 5 seconds. Frames must keep running because
		// LeanLoader calls its callbacks from a coroutine.
		for (int i = 0; i < 500 && scene.reply.text == null; i++) {
			Thread.Sleep (10);
			UnityHost.Frame ();
		}
		Show ("Sent the marker to guest@example.com", scene);
		// The exit code is 0 only when the reply names the address, which the mail service's
		// success JSON does.
		return scene.reply.text != null && scene.reply.text.Contains ("guest@example.com") ? 0 : 1;
	}

	static void Show (string step, AppScene scene) {
		Console.WriteLine ("\n== " + step);
		// Rows are Pages too and are listed below with their own open flag. Inactive pages are
		// skipped because GetComponentsInChildren leaves out inactive objects by default.
		var pages = scene.canvas.GetComponentsInChildren<Page> ().Where (p => p.isOpen && !(p is ApartmentListElement));
		Console.WriteLine ("Open pages: " + string.Join (", ", pages.Select (p => p.name)));
		foreach (var row in scene.list.targetTransform.GetComponentsInChildren<ApartmentListElement> ()) {
			var container = row.transform.FindChild ("Container");
			Console.WriteLine ("  row [{0}] text '{1}' size '{2}' download {3}{4}", row.name,
				ApartmentListElement.GetComponentInChildrenByName<Text> (container, "name").text,
				ApartmentListElement.GetComponentInChildrenByName<Text> (container, "size").text,
				ApartmentListElement.GetComponentInChildrenByName<Button> (container, "download").interactable ? "enabled" : "disabled",
				row.isOpen ? " (open)" : "");
		}
		var l = scene.list;
		if (scene.detailsPage.isOpen)
			Console.WriteLine ("Details: {0} | {1} | {2} | level {3} | balcony/terrace {4} | cover {5} | details button {6}",
				l.devHackForName.text, l.devHackForSize.text, l.devHackForRooms.text, l.devHackForLevel.text,
				l.devHackForBalconyTerrace.text, l.devHackForImage.sprite?.name,
				l.openApartmentDetailsButton.interactable ? "interactable" : "not interactable");
		// Prints a line only once a model renderer sits under the image target.
		foreach (var model in scene.target.GetComponentsInChildren<MeshRenderer> ())
			Console.WriteLine ("AR model: {0} under {1}, renderer {2}, marker {3}, pictures {4} / {5}", model.transform.parent.name,
				model.transform.parent.parent.name, model.enabled ? "shown" : "hidden", scene.target.CurrentStatus,
				l.devHackBigPic1.sprite?.name, l.devHackBigPic2.sprite?.name);
		Console.WriteLine ("Back buttons: " + string.Join (", ", scene.header.GetComponentsInChildren<PageBackBtn> ().Select (b => b.name)));
		if (scene.reply.text != null)
			Console.WriteLine ("Mail service reply: " + scene.reply.text);
	}
}
