// Replacement for the third-party LeanLoader (LeanLoader, LLOptions): the real request with HttpClient, the
// post parameters as a form POST when set, else a GET; onLoad gets the body on success, onError the reason
// otherwise, both called in a frame as the loader's coroutine would. It has no cache.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public class LLOptions {
	internal Action<string> onLoad, onError;
	internal Dictionary<string, object> postParams;

	public LLOptions setOnLoad (Action<string> onLoad) { this.onLoad = onLoad; return this; }
	public LLOptions setOnError (Action<string> onError) { this.onError = onError; return this; }
	public LLOptions setUseCache (bool useCache) { return this; }
	public LLOptions setUseCacheAsBackup (bool useCacheAsBackup) { return this; }
	public LLOptions setPostParams (Dictionary<string, object> postParams) { this.postParams = postParams; return this; }
}

public class LeanLoader : MonoBehaviour {
	static readonly HttpClient client = new HttpClient ();

	public static void load (string url, LLOptions options) {
		var loader = new GameObject ("LeanLoader").AddComponent<LeanLoader> ();
		loader.StartCoroutine (loader.Load (url, options));
	}

	IEnumerator Load (string url, LLOptions options) {
		var request = Request (url, options.postParams);
		while (!request.IsCompleted)
			yield return null;
		Destroy (gameObject);
		if (request.Result.ok)
			options.onLoad?.Invoke (request.Result.text);
		else
			options.onError?.Invoke (request.Result.text);
	}

	static async Task<(bool ok, string text)> Request (string url, Dictionary<string, object> postParams) {
		try {
			var response = postParams == null ? await client.GetAsync (url)
				: await client.PostAsync (url, new FormUrlEncodedContent (postParams.Select (p => new KeyValuePair<string, string> (p.Key, p.Value.ToString ()))));
			string body = await response.Content.ReadAsStringAsync ();
			return response.IsSuccessStatusCode ? (true, body) : (false, (int)response.StatusCode + " " + response.ReasonPhrase + " " + body);
		} catch (Exception e) {
			return (false, e.Message);
		}
	}
}
