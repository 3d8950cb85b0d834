// Drives the scenes that Host/ builds as the host does, on a fresh game for each test, with the ad server
// stand-in on a loopback port of the tests' own answering every download.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable {
	protected static readonly string settings = Path.Combine(Path.GetTempPath(), "tests-settings-" + Environment.ProcessId + ".xml");
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	static Play () {
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		var port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		new Thread(() => AdServer.Main(new[] { port.ToString(), settings })) { IsBackground = true }.Start();
		for (int i = 0; i < 100 && !Listening(port); i++)
			Thread.Sleep(50);
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
	}

	static bool Listening (int port) {
		try {
			new TcpClient("127.0.0.1", port).Dispose();
			return true;
		} catch (SocketException) {
			return false;
		}
	}

	protected Play () {
		File.Delete(settings);
		GameObject.all.Clear();
		PlayerPrefs.all.Clear();
		Time.timeScale = 1f;
		AudioListener.pause = false;
		Application.isQuitting = false;
		// A fresh process: SimpleAPI's statics as they start.
		foreach (var field in typeof(SimpleAPI).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
			if (!field.IsLiteral)
				field.SetValue(null, null);
		}
		SimpleAPI.AndroidOther = true;
		if (AdMob.isInterstitalReady())
			AdMob.displayInterstital();
		Scenes.Register(null);
		Console.SetOut(output);
	}

	public void Dispose () {
		Console.SetOut(console);
	}

	protected string Output { get { return output.ToString(); } }

	protected static GameObject Find (string name) {
		return GameObject.Find(name);
	}

	/// <summary>Loads the scene, as the host's first frame does, and runs one frame of it.</summary>
	protected static void Load (int scene) {
		Application.LoadLevel(scene);
		Run(0.2f);
	}

	/// <summary>Runs frames of a tenth of a second, as many as the seconds take.</summary>
	protected static void Run (float seconds) {
		for (int i = 0; i < Math.Round(seconds * 10); i++)
			Application.Step(0.1f);
	}

	/// <summary>Runs frames until the condition holds, letting downloads finish in real time.</summary>
	protected static void Until (Func<bool> condition) {
		for (int i = 0; i < 500 && !condition(); i++) {
			Thread.Sleep(10);
			Application.Step(0.1f);
		}
		Assert.True(condition());
	}

	/// <summary>Applies typed host commands, one frame after each.</summary>
	protected static void Type (params string[] lines) {
		foreach (var line in lines) {
			Program.Command(line);
			Application.Step(0.1f);
		}
	}

	protected static bool Open (string panel) {
		return Find(panel).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Open");
	}

	protected int Count (string text) {
		return Output.Split(text).Length - 1;
	}
}
