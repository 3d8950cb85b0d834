// A stand-in for Unity's engine, not Unity itself: scenes, frames, coroutines, time, input, prefs and downloads.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.EventSystems;

namespace UnityEngine {
	public static class Application {
		/// <summary>The scenes in build order: each a name and the code that creates its objects.</summary>
		public static readonly List<(string name, Action build)> scenes = new List<(string name, Action build)>();
		public static int loadedLevel;
		public static bool isQuitting;
		internal static bool building;
		static int pending = -1;
		static AsyncOperation async;
		static readonly List<Routine> routines = new List<Routine>();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;

			public bool Next () {
				frame = Time.frameCount;
				try {
					return body.MoveNext();
				} catch (Exception e) {
					Console.WriteLine(e);
					return false;
				}
			}
		}

		public static void LoadLevel (string name) {
			// An unknown name gives -1, so no scene loads and nothing is printed; Unity logs an
			// error instead.
			pending = scenes.FindIndex(s => s.name == name);
		}

		public static void LoadLevel (int index) {
			pending = index;
		}

		public static AsyncOperation LoadLevelAsync (int index) {
			return async = new AsyncOperation { level = index };
		}

		public static void OpenURL (string url) {
			Console.WriteLine("OpenURL " + url);
		}

		public static void Quit () {
			Console.WriteLine("Quit");
			isQuitting = true;
		}

		internal static void Run (MonoBehaviour owner, IEnumerator body) {
			var r = new Routine { owner = owner, body = body };
			if (r.Next())
				routines.Add(r);
		}

		static List<MonoBehaviour> Behaviours () {
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(m => m.enabled).ToList();
		}

		/// <summary>Runs one frame of the given seconds; a scene load asked for in it happens at its end.</summary>
		public static void Step (float seconds) {
			Time.frameCount++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.realtimeSinceStartup += seconds;
			foreach (var m in Behaviours().Where(m => !m.started)) {
				m.started = true;
				var e = m.Send("Start") as IEnumerator;
				if (e != null)
					m.StartCoroutine(e);
			}
			foreach (var m in Behaviours())
				m.Send("Update");
			// Here a coroutine keeps running while its object is inactive, and stops only when the
			// object leaves GameObject.all; Unity stops coroutines when the object is deactivated.
			foreach (var r in routines.ToList()) {
				var wait = r.body.Current as YieldInstruction;
				if (!GameObject.all.Contains(r.owner.gameObject))
					routines.Remove(r);
				else if (r.frame < Time.frameCount && (wait == null || !wait.Waiting()) && !r.Next())
					routines.Remove(r);
			}
			GUI.draws.Clear();
			// OnGUI runs once per frame here, while Unity calls it once per GUI event, often
			// several times a frame.
			foreach (var m in Behaviours())
				m.Send("OnGUI");
			GUI.click = null;
			Input.EndFrame();
			// Progress rises by 0.3 each frame and the scene loads once it reaches 0.9, on the
			// third frame; in Unity progress follows the real loading.
			if (async != null && (async.progress += 0.3f) >= 0.9f)
				pending = async.level;
			if (pending >= 0)
				Load();
		}

		static void Load () {
			Console.WriteLine("LoadLevel " + scenes[pending].name);
			GameObject.all.RemoveAll(g => !g.kept);
			EventSystem.current.SetSelectedGameObject(null);
			loadedLevel = pending;
			pending = -1;
			building = true;
			scenes[loadedLevel].build();
			building = false;
			foreach (var g in GameObject.all.Where(g => !g.kept && g.activeInHierarchy).ToList()) {
				foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
					m.Enable();
			}
			if (async != null)
				async.isDone = true;
			async = null;
		}
	}

	public class YieldInstruction {
		internal virtual bool Waiting () { return false; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }

	public class WaitForSeconds : YieldInstruction {
		float left;
		public WaitForSeconds (float seconds) { left = seconds; }
		internal override bool Waiting () { left -= Time.deltaTime; return left > 0f; }
	}

	public class AsyncOperation : YieldInstruction {
		public float progress;
		public bool isDone;
		internal int level;
		internal override bool Waiting () { return !isDone; }
	}

	/// <summary>An HTTP GET; http_proxy in the environment is honoured.</summary>
	public class WWW : YieldInstruction {
		static readonly HttpClient client = new HttpClient();
		readonly string url;
		readonly Task<byte[]> body;

		public WWW (string url) {
			this.url = url;
			body = Fetch(url);
		}

		static async Task<byte[]> Fetch (string url) {
			try {
				return await client.GetByteArrayAsync(url);
			} catch (Exception) {
				return new byte[0];
			}
		}

		public bool isDone { get { return body.IsCompleted; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(body.Result) : ""; } }
		internal override bool Waiting () { return !isDone; }

		/// <summary>A texture named after the URL when the body is a PNG, else null.</summary>
		public Texture2D texture {
			get {
				var b = isDone ? body.Result : new byte[0];
				if (b.Length < 24 || !b.Take(4).SequenceEqual(new byte[] { 0x89, 0x50, 0x4E, 0x47 }))
					return null;
				return new Texture2D(BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(20))) { name = url };
			}
		}

		public static string EscapeURL (string s) {
			return WebUtility.UrlEncode(s);
		}
	}

	public static class Time {
		public static float timeScale = 1f, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
		public static int frameCount;
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static void Press (KeyCode key) { down.Add(key); }
		public static bool GetKeyDown (KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// GetKey is true only in the frame a key was pressed, and GetKeyUp in the frame after; in
		/// Unity GetKey stays true while the key is held.
		/// </summary>
		public static bool GetKey (KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp (KeyCode key) { return up.Contains(key); }

		internal static void EndFrame () {
			up = down;
			down = new HashSet<KeyCode>();
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Prefs live only in memory and are lost when the program ends; Unity saves them to disk.
		/// </summary>
		public static readonly SortedDictionary<string, object> all = new SortedDictionary<string, object>();

		static T Get<T> (string key, T def) {
			object v;
			return all.TryGetValue(key, out v) && v is T ? (T)v : def;
		}

		public static bool HasKey (string key) { return all.ContainsKey(key); }
		public static int GetInt (string key, int def = 0) { return Get(key, def); }
		public static float GetFloat (string key, float def = 0f) { return Get(key, def); }
		public static string GetString (string key, string def = "") { return Get(key, def); }
		public static void SetInt (string key, int value) { all[key] = value; }
		public static void SetFloat (string key, float value) { all[key] = value; }
		public static void SetString (string key, string value) { all[key] = value; }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogWarning (object message) { Console.WriteLine(message); }
	}

	public static class Screen {
		public static int width = 1280, height = 720;
		public static bool lockCursor;
	}

	public static class SystemInfo {
		public static string deviceUniqueIdentifier { get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; } }
		public static string deviceModel { get { return Environment.OSVersion.ToString(); } }
		public static string deviceName { get { return Environment.MachineName; } }
	}

	public static class AudioListener {
		public static bool pause;
	}

	public static class Mathf {
		public static float Floor (float f) { return (float)Math.Floor(f); }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static int Range (int min, int max) { return random.Next(min, max); }
	}
}
