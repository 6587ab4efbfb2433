// Stand-in for Unity's UI, event system and scene manager: only the members that src/ and
// player/ call. Nothing is drawn; player/ reads the texts and sends the taps.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
		public Color color;
	}

	public class Image : Component {
		public Color color;
	}

	public class Button : Component {
		public Events.UnityEvent onClick = new Events.UnityEvent ();
	}
}

namespace UnityEngine.Events {

	public class UnityEvent {

		readonly List<Action> listeners = new List<Action> ();

		public void AddListener (Action call) {
			listeners.Add (call);
		}

		public void Invoke () {
			foreach (Action call in listeners.ToArray ())
				call ();
		}
	}
}

namespace UnityEngine.EventSystems {

	public class PointerEventData {
	}

	public interface IPointerDownHandler {
		void OnPointerDown (PointerEventData eventData);
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {

		/// <summary>
		/// Takes effect at the end of the frame, as in the engine.
		/// </summary>
		public static void LoadScene (string sceneName) {
			Engine.pendingScene = sceneName;
		}
	}
}
