// A stand-in for Unity's engine, not Unity itself: IMGUI calls are recorded, nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine {
	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString () { return "(" + x + ", " + y + ", " + width + ", " + height + ")"; }
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D (int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public enum TextAnchor { UpperLeft, UpperRight, LowerLeft }

	public class GUIStyle {
		public TextAnchor alignment;
		public int fontSize;
	}

	public class GUISkin : Object {
		public GUIStyle label = new GUIStyle();
	}

	/// <summary>Each call is kept in the frame's draw list; a Button is true when its text was clicked.</summary>
	public static class GUI {
		public static GUISkin skin = new GUISkin();
		public static readonly List<string> draws = new List<string>();
		public static string click;

		public static void Label (Rect position, string text) { draws.Add("Label " + position + " " + text); }
		public static void DrawTexture (Rect position, Texture image) { draws.Add("DrawTexture " + position + " " + (image ? image.name : "none")); }
		public static void BeginGroup (Rect position) { draws.Add("BeginGroup " + position); }
		public static void EndGroup () { draws.Add("EndGroup"); }

		public static bool Button (Rect position, string text) {
			draws.Add("Button " + position + " " + text);
			return text == click;
		}
	}

	public class Camera : Behaviour { }

	public class GUITexture : Behaviour {
		public Rect pixelInset;
		public Texture texture;
	}

	/// <summary>Bool parameters only: the state is "Open" while the "Open" bool is set, else "Closed".</summary>
	public class Animator : Behaviour {
		readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();

		public static int StringToHash (string name) { return name.GetHashCode(); }
		public void SetBool (int id, bool value) { bools[id] = value; }
		public bool GetBool (int id) { return bools.ContainsKey(id) && bools[id]; }
		public bool IsInTransition (int layer) { return false; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer) {
			return new AnimatorStateInfo { state = GetBool(StringToHash("Open")) ? "Open" : "Closed" };
		}
	}

	public struct AnimatorStateInfo {
		internal string state;
		public bool IsName (string name) { return state == name; }
	}
}
