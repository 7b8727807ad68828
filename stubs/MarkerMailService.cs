// Replacement for the mail service behind MarkerWebService: an HttpListener on 127.0.0.1 with a free port. It
// takes POST <serviceUri><sha1 hex of secret + email>.json with the form field email, answers 200 with a short
// JSON naming the address when the hash matches its own secret, an error status otherwise, and reports the
// mail it would send (the marker link) as one Debug.Log line.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class MarkerMailService : IDisposable {
	readonly HttpListener listener = new HttpListener ();
	readonly string secret, markerUrl;

	/// <summary>The serviceUri to give MarkerWebService.</summary>
	public string ServiceUri { get; }

	public MarkerMailService (string secret, string markerUrl) {
		this.secret = secret;
		this.markerUrl = markerUrl;
		var probe = new TcpListener (IPAddress.Loopback, 0);
		probe.Start ();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop ();
		ServiceUri = "http://127.0.0.1:" + port + "/sendEmail/";
		listener.Prefixes.Add (ServiceUri);
		listener.Start ();
		listener.BeginGetContext (Serve, null);
	}

	void Serve (IAsyncResult result) {
		HttpListenerContext context;
		try {
			context = listener.EndGetContext (result);
			listener.BeginGetContext (Serve, null);
		} catch (Exception) {
			return;
		}
		string body = new StreamReader (context.Request.InputStream).ReadToEnd ();
		string email = null;
		foreach (var pair in body.Split ('&'))
			if (pair.StartsWith ("email="))
				email = WebUtility.UrlDecode (pair.Substring (6));
		string hash = Convert.ToHexString (SHA1.HashData (Encoding.ASCII.GetBytes (secret + email))).ToLowerInvariant ();
		int status = 200;
		string reply = "{\"sent\":\"" + email + "\"}";
		if (context.Request.HttpMethod != "POST" || string.IsNullOrEmpty (email)) {
			status = 400;
			reply = "{\"error\":\"email missing\"}";
		} else if (context.Request.Url.AbsolutePath != new Uri (ServiceUri).AbsolutePath + hash + ".json") {
			status = 403;
			reply = "{\"error\":\"bad hash\"}";
		} else
			Debug.Log ("Mail to " + email + ": your AR marker, " + markerUrl);
		byte[] bytes = Encoding.UTF8.GetBytes (reply);
		context.Response.StatusCode = status;
		context.Response.ContentType = "application/json";
		context.Response.OutputStream.Write (bytes, 0, bytes.Length);
		context.Response.Close ();
	}

	public void Dispose () { listener.Close (); }
}
