/*
 * Posts an email address to a web service through LeanLoader and reports progress through Unity
 * events set in the inspector. SetEmailAddr must come before SendData, which names the request
 * after a SHA-1 digest of the secret key joined to the address; the loader's callbacks pass the
 * response to onComplete or onError.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MarkerWebService : MonoBehaviour {

	[SerializeField] private string serviceUri = "https://service.example/Pages/sendEmail/";
	[SerializeField] private string secretKey = "YOUR_SECRET_KEY";
	[SerializeField] private string markerUrl = "http://marker.example/#try-it-yourself";

	[SerializeField] private UnityEvent onSending;
	[SerializeField] private ServiceEvent onComplete;
	[SerializeField] private ServiceEvent onError;

	private string emailAddr;
	private Dictionary <string, object> postParams;

	public void SendData () {
		if (!CheckData ()) {
			return;
		}
		if (onSending != null) {
			onSending.Invoke ();
		}
		postParams = new Dictionary<string, object> ();
		postParams.Add ("email", this.emailAddr);
		LLOptions options = new LLOptions ()
			.setOnLoad (OnLoaded)
			.setOnError (OnError)
			.setUseCache (false)
			.setUseCacheAsBackup (false)
			.setPostParams (postParams);

		// Key "k" and address "a@b" hash the ASCII string "ka@b", and the URL ends with that
		// digest plus ".json".
		LeanLoader.load (serviceUri + HashCode (secretKey + emailAddr) + ".json", options);
	}

	private void OnLoaded (string response) {
		Debug.Log ("OnLoaded\n" + response);
		if (onComplete != null) {
			onComplete.Invoke (response);
		}
	}

	private void OnError (string response) {
		Debug.Log ("OnError\n" + response);
		string s = "______\n";
		// Only SendData hands OnError to the loader, after filling postParams, so the dictionary
		// is set here.
		foreach (KeyValuePair <string, object> d in postParams) {
			s = s + d.Key + " " + d.Value.ToString () + "\n";
		}
		Debug.Log ("OnError\n" + s);
		
		if (onError != null) {
			onError.Invoke (response);
		}
	}

	private bool CheckData () {
		bool result = true;
		// A null or empty address stops SendData before onSending fires.
		result = result && ((emailAddr != null && emailAddr != ""));
		return result;
	}

	public void SetEmailAddr (string email) {
		this.emailAddr = email;
	}

	public static string HashCode (string str) {
		ASCIIEncoding encoding = new ASCIIEncoding ();
		byte[] bytes = encoding.GetBytes (str);
		SHA1CryptoServiceProvider hash = new SHA1CryptoServiceProvider ();
		// BitConverter gives dash-separated uppercase pairs; dropping dashes and lowercasing
		// leaves 40 hex characters.
		return BitConverter.ToString (hash.ComputeHash (bytes)).Replace ("-", String.Empty).ToLower ();
	}

	public void OpenMarkerUrl () {
		Application.OpenURL (markerUrl);
	}

	[Serializable]
	public class ServiceEvent : UnityEvent <string> {
	}

}
