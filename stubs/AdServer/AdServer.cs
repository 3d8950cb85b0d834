// A stand-in for the game's ad and settings server, not that server: it listens on 127.0.0.1 only and answers every GET,
// sent directly or as an HTTP proxy request, or over HTTPS through a CONNECT tunnel with its own test certificate
// (adserver.pem). A path under /ads/ gets the settings file, any other path the blank banner.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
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
		using (client)
			Answer(client.GetStream(), settings);
	}

	static void Answer (Stream stream, string settings) {
		var reader = new StreamReader(stream, Encoding.ASCII);
		var request = (reader.ReadLine() ?? "").Split(' ');
		while (!string.IsNullOrEmpty(reader.ReadLine())) { }
		if (request.Length < 2)
			return;
		Console.WriteLine("AdServer: " + request[0] + " " + request[1]);
		if (request[0] == "CONNECT") {
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
			var tls = new SslStream(stream);
			tls.AuthenticateAsServer(X509Certificate2.CreateFromPemFile(Path.Combine(AppContext.BaseDirectory, "adserver.pem")));
			Answer(tls, settings);
			return;
		}
		var path = request[1].StartsWith("/") ? request[1] : new Uri(request[1]).AbsolutePath;
		var file = path.StartsWith("/ads/") ? settings : Path.Combine(AppContext.BaseDirectory, "banner.png");
		var found = File.Exists(file);
		var body = found ? File.ReadAllBytes(file) : new byte[0];
		var status = found ? "200 OK" : "404 Not Found";
		stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
		stream.Write(body);
	}
}
