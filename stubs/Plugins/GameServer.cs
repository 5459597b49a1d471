// Stand-in for the game's server (remote configuration, level data, car catalogue, feedback): a plain HTTP
// server on this machine's loopback address that serves the files of one folder and keeps every form posted to it.
// In the JSON files it serves, "{server}/" stands for its own address, so the links in them lead back to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class GameServer : IDisposable
{
	readonly HttpListener listener = new HttpListener ();
	readonly string folder;
	/// <summary>The forms posted, as "path?field=value&amp;…" in the order received.</summary>
	public readonly List<string> Posts = new List<string> ();
	public string Url { get; private set; }

	public GameServer (string folder)
	{
		this.folder = folder;
		for (int attempt = 0; ; attempt++) {
			int port = new Random ().Next (20000, 60000);
			Url = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Clear ();
			listener.Prefixes.Add (Url);
			try { listener.Start (); break; } catch (HttpListenerException) { if (attempt > 20) throw; }
		}
		new Thread (Serve) { IsBackground = true }.Start ();
	}

	void Serve ()
	{
		while (listener.IsListening) {
			HttpListenerContext c;
			try { c = listener.GetContext (); } catch (Exception) { return; }
			string path = c.Request.Url.AbsolutePath.TrimStart ('/');
			byte[] body;
			if (c.Request.HttpMethod == "POST") {
				using (StreamReader r = new StreamReader (c.Request.InputStream)) lock (Posts) { Posts.Add (path + "?" + r.ReadToEnd ()); Console.WriteLine ("[server] posted " + Posts[Posts.Count - 1]); }
				body = Encoding.UTF8.GetBytes ("{\"status\":\"ok\"}");
			} else {
				string file = Path.Combine (folder, path);
				if (path.Contains ("..") || !File.Exists (file)) { c.Response.StatusCode = 404; body = Encoding.UTF8.GetBytes ("not found"); }
				else if (file.EndsWith (".json")) body = Encoding.UTF8.GetBytes (File.ReadAllText (file).Replace ("{server}/", Url));
				else body = File.ReadAllBytes (file);
			}
			c.Response.OutputStream.Write (body, 0, body.Length);
			c.Response.Close ();
		}
	}

	public void Dispose () { listener.Close (); }
}
