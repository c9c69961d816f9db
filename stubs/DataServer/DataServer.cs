// Stand-in for the game's data server: a small local HTTP server on 127.0.0.1 serving the balance
// file (RecordData, encrypted by the game's own XMLStoreClass from balance.xml kept beside it),
// the other-apps list (apps.xml) and a blank icon for each app.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

/// <summary>
/// The data server. Start() listens on a free port and maps the game's data host to it through the
/// WWW stand-in's UNITY_WWW_HOSTS; Stop() closes it.
/// </summary>
public class DataServer
{
	public const string HOST = "www.garden-data.example";
	// BALLANCE's file name and OtherApps' list, under the game's data-apps folder.
	const string BALANCE_PATH = "/data-apps/fenvanex-ogorod-android.data";
	const string APPS_PATH = "/data-apps/apps.xml";
	const string ICONS_PATH = "/data-apps/icons/";

	// A blank 1x1 PNG.
	static readonly byte[] blankIcon = Convert.FromBase64String(
		"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

	HttpListener listener;

	public static DataServer Start()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();

		DataServer server = new DataServer { listener = new HttpListener() };
		server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.listener.Start();
		new Thread(server.serve) { IsBackground = true }.Start();
		Environment.SetEnvironmentVariable("UNITY_WWW_HOSTS", HOST + "=127.0.0.1:" + port);
		return server;
	}

	public void Stop()
	{
		listener.Close();
	}

	void serve()
	{
		while (listener.IsListening) {
			HttpListenerContext context;
			try {
				context = listener.GetContext();
			} catch (Exception) {
				return;
			}
			byte[] body = answer(context.Request.Url.AbsolutePath);
			context.Response.StatusCode = body != null ? 200 : 404;
			if (body != null)
				context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	static byte[] answer(string path)
	{
		if (path == BALANCE_PATH) {
			RecordData data = (RecordData)new XmlSerializer(typeof(RecordData)).Deserialize(new StringReader(readFile("balance.xml")));
			return Encoding.ASCII.GetBytes(XMLStoreClass.ToStringEncrypted(data));
		}
		if (path == APPS_PATH)
			return Encoding.UTF8.GetBytes(readFile("apps.xml"));
		if (path.StartsWith(ICONS_PATH))
			return blankIcon;
		return null;
	}

	static string readFile(string name)
	{
		return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DataServer", name));
	}
}
