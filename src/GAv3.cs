/*
 * Static wrapper over a GoogleAnalyticsV3 component on the same object, which survives scene
 * loads. Instance is set in Start, so calls made before then only log to the console.
 */
using UnityEngine;

[RequireComponent(typeof(GoogleAnalyticsV3))]
public class GAv3 : MonoBehaviour {
	public static GoogleAnalyticsV3 Instance;

	public enum EventCategory {
		Music,
		Video
	}

	public enum EventAction {
		SkipDownload,
		Download,
		Play
	}

	void Awake () {
		DontDestroyOnLoad (gameObject);
	}

	void Start () {
		Instance = GetComponent<GoogleAnalyticsV3> ();
	}

	public static void LogPage (string pageName) {
		if (Instance == null) {
			Debug.Log ("GA is null - " + pageName);
			return;
		}

		Instance.LogScreen (pageName);
	}

	public static void LogEvent (EventCategory eventCategory, EventAction eventAction, string eventLabel, long value) {
		Debug.Log ("GA.LogEvent: " + eventCategory.ToString() + " - " + eventAction.ToString() + " - " + eventLabel + " - " + value.ToString());

		if (Instance == null) {
			Debug.Log ("GA is null - " + eventCategory.ToString() + " - " + eventAction.ToString() + " - " + eventLabel + " - " + value.ToString());
			return;
		}

		// Enum names are lowercased for the analytics call, so EventCategory.Music is sent as
		// "music".
		string c = eventCategory.ToString ().ToLowerInvariant();
		string a = eventAction.ToString ().ToLowerInvariant();

		Instance.LogEvent (c, a, eventLabel, value);
	}
}
