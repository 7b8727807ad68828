// Stand-in for the Google Analytics plug-in's GoogleAnalyticsV3 (the analytics service): each hit is reported
// as one Debug.Log line instead of being sent.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
	public void LogScreen (string title) {
		Debug.Log ("GA screen: " + title);
	}

	public void LogEvent (string eventCategory, string eventAction, string eventLabel, long value) {
		Debug.Log ("GA event: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}
}
