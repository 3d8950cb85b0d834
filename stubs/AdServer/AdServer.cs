// A stand-in for the game's ad and settings server, not that server: it listens on 127.0.0.1 only and answers every GET,
// sent directly or as an HTTP proxy request. A path under /ads/ gets the settings file, any other path the blank banner.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class AdServer {
	/// <summary>Arguments: the port (8099 if none) and the settings file (settings.xml beside the program if none).</summary>
	public static void Main (string[] args) {
		int port = args.Length > 0 ? int.Parse(args[0]) : 8099;
		string settings = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "settings.xml");
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		while (true) {
			var client = listener.AcceptTcpClient();
			Task.Run(() => Answer(client, settings));
		}
	}

	static void Answer (TcpClient client, string settings) {
		using (client) {
			var stream = client.GetStream();
			var reader = new StreamReader(stream, Encoding.ASCII);
			var request = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			if (request.Length < 2)
				return;
			Console.WriteLine("AdServer: GET " + request[1]);
			var path = request[1].StartsWith("/") ? request[1] : new Uri(request[1]).AbsolutePath;
			var file = path.StartsWith("/ads/") ? settings : Path.Combine(AppContext.BaseDirectory, "banner.png");
			var found = File.Exists(file);
			var body = found ? File.ReadAllBytes(file) : new byte[0];
			var status = found ? "200 OK" : "404 Not Found";
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
			stream.Write(body);
		}
	}
}
