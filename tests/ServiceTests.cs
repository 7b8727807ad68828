/*
 * Checks sending the AR marker by mail, and the analytics logger. MarkerMailService is created
 * with the secret it accepts and the marker link it mails, and lives only for its test through
 * using. The scene is built against its ServiceUri with a secret that either matches or does not.
 * Tests poll with WaitFor until the reply text is set.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class ServiceTests : SceneTest {
	[Fact]
	public void TheMarkerIsMailedToTheAddressAndItsLinkOpens () {
		using var mail = new MarkerMailService ("k", "http://marker.example/m.pdf");
		var s = Scene (mail.ServiceUri, "k");
		int sending = 0;
		var onSending = new UnityEvent ();
		onSending.AddListener (() => sending++);
		// The marker's onSending field gets an event that counts calls, so the test can see it
		// fire once when sending starts.
		UnityHost.Set (s.marker, "onSending", onSending);
		s.marker.SetEmailAddr ("a@b.example");
		s.marker.SendData ();
		Assert.Equal (1, sending);
		WaitFor (() => s.reply.text != null);
		// The reply body is JSON naming the address, and the mail line in the log carries the
		// marker link.
		Assert.Equal ("{\"sent\":\"a@b.example\"}", s.reply.text);
		Assert.Contains ("Mail to a@b.example: your AR marker, http://marker.example/m.pdf", UnityHost.log);
		s.marker.OpenMarkerUrl ();
		// Opening the marker URL is expected to go to the site's page with a #try-it-yourself
		// fragment.
		Assert.Contains ("Application.OpenURL http://marker.example/#try-it-yourself", UnityHost.log);
	}

	[Fact]
	public void AWrongSecretReachesOnErrorAndAnEmptyAddressSendsNothing () {
		using var mail = new MarkerMailService ("k", "m");
		var s = Scene (mail.ServiceUri, "wrong");
		// An empty address is expected to send nothing, and no LeanLoader is expected in the
		// scene.
		s.marker.SetEmailAddr ("");
		s.marker.SendData ();
		Assert.Null (Object.FindObjectOfType (typeof (LeanLoader)));
		s.marker.SetEmailAddr ("a@b.example");
		s.marker.SendData ();
		WaitFor (() => s.reply.text != null);
		// A wrong secret brings a reply starting with 403, and no mail is logged.
		Assert.StartsWith ("403", s.reply.text);
		Assert.Empty (Logged ("Mail to"));
	}

	[Fact]
	public void AnalyticsReachTheServiceLowercasedOrOnlyTheConsole () {
		// Before any GAv3 exists, logging only writes "GA is null - " and the page name to the
		// log.
		GAv3.LogPage ("Early");
		Assert.Contains ("GA is null - Early", UnityHost.log);
		new GameObject ("GA").AddComponent<GAv3> ();
		UnityHost.Frame ();
		GAv3.LogPage ("Home");
		GAv3.LogEvent (GAv3.EventCategory.Video, GAv3.EventAction.SkipDownload, "tour", 3);
		// Category and action come out lowercased, and GetRange skips the earlier "GA is null"
		// line.
		Assert.Equal (new[] { "GA screen: Home", "GA event: video / skipdownload / tour / 3" }, Logged ("GA ").GetRange (1, 2));
	}
}
