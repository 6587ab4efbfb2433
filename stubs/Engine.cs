// Stand-in for the Unity engine's player loop, the host's side of the engine stand-in: the
// objects of the loaded scene, the scenes the host registers by name, and one frame a call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {

		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static string sceneName;
		public static int frameCount { get; private set; }
		internal static string pendingScene;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		/// <summary>
		/// Forgets every object, kept ones too, and starts the clock anew.
		/// </summary>
		public static void Reset () {

			objects.Clear ();
			scenes.Clear ();
			touching.Clear ();
			pendingScene = null;
			Time.time = 0f;
			frameCount = 0;
		}

		/// <summary>
		/// The root objects not kept by DontDestroyOnLoad go, then the scene registered under that
		/// name is built.
		/// </summary>
		public static void Load (string name) {

			objects.RemoveAll (o => !Root (o).kept);
			touching.Clear ();
			sceneName = name;
			scenes[name] ();
		}

		static GameObject Root (GameObject o) {
			return o.transform.parent == null ? o : Root (o.transform.parent.gameObject);
		}

		public static void Frame () {

			frameCount++;
			Time.time += Time.deltaTime;

			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour> ();
			foreach (MonoBehaviour behaviour in behaviours.Where (b => !b.started)) {
				behaviour.started = true;
				Call (behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in behaviours.Where (b => b.gameObject.activeInHierarchy))
				Call (behaviour, "Update");
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour> ())
				behaviour.StepCoroutines ();

			Contacts ();

			if (pendingScene != null) {
				string name = pendingScene;
				pendingScene = null;
				Load (name);
			}
		}

		static void Call (MonoBehaviour behaviour, string method, params object[] arguments) {

			MethodInfo info = behaviour.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			info?.Invoke (behaviour, arguments);
		}

		/// <summary>
		/// Each collider is a box centred on its transform and sized by its world scale. Pairs of
		/// boxes that overlap now and did not last frame get OnTriggerEnter, each side with the
		/// other's collider.
		/// </summary>
		static void Contacts () {

			Collider[] colliders = Object.FindObjectsOfType<Collider> ();
			Vector3[] centres = colliders.Select (c => c.transform.position).ToArray ();
			Vector3[] sizes = colliders.Select (c => c.transform.lossyScale).ToArray ();
			var now = new HashSet<(Collider, Collider)> ();
			var begun = new List<(Collider, Collider)> ();

			for (int i = 0; i < colliders.Length; i++) {
				for (int j = i + 1; j < colliders.Length; j++) {
					Vector3 d = centres[i] - centres[j], s = sizes[i] + sizes[j];
					if (colliders[i].gameObject == colliders[j].gameObject || Math.Abs (d.x) * 2f >= s.x
						|| Math.Abs (d.y) * 2f >= s.y || Math.Abs (d.z) * 2f >= s.z)
						continue;
					now.Add ((colliders[i], colliders[j]));
					if (!touching.Contains ((colliders[i], colliders[j])))
						begun.Add ((colliders[i], colliders[j]));
				}
			}
			touching = now;

			foreach (var (a, b) in begun) {
				foreach (MonoBehaviour behaviour in a.gameObject.GetComponents<MonoBehaviour> ())
					Call (behaviour, "OnTriggerEnter", b);
				foreach (MonoBehaviour behaviour in b.gameObject.GetComponents<MonoBehaviour> ())
					Call (behaviour, "OnTriggerEnter", a);
			}
		}
	}
}
