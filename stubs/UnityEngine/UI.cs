// A stand-in for Unity's UI and event system, not Unity itself: the controls' state, nothing drawn.
namespace UnityEngine.UI {
	public class Selectable : MonoBehaviour {
		public bool interactable = true;
		public bool IsActive () { return isActiveAndEnabled; }
		public bool IsInteractable () { return interactable; }
	}

	public class Button : Selectable { }

	public class Slider : Selectable {
		public float value;
	}

	public class Toggle : Selectable {
		/// <summary>
		/// A plain field: setting it fires no onValueChanged, unlike Unity's isOn setter.
		/// </summary>
		public bool isOn;
	}

	public class Text : MonoBehaviour {
		public string text;
	}

	public class Image : MonoBehaviour { }

	public class RawImage : MonoBehaviour {
		public Texture texture;
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem {
		public static EventSystem current = new EventSystem();
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject (GameObject selected) { currentSelectedGameObject = selected; }
	}
}
