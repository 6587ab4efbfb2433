// Stand-in for the Unity engine's core types: only the members that src/ and player/ call,
// doing the work the scripts rely on. It renders nothing; the frame itself is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {

		public string name;

		/// <summary>
		/// Clones the whole hierarchy with its components; fields that point inside the original
		/// point at the clones.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {

			var clones = new Dictionary<Object, Object> ();
			GameObject clone = Copy (original, null, clones);

			foreach (var pair in clones) {
				if (pair.Key is Transform || pair.Key is GameObject)
					continue;
				// Only public instance fields are copied; Unity's Instantiate also copies private
				// fields marked SerializeField.
				foreach (FieldInfo field in pair.Key.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
					object value = field.GetValue (pair.Key);
					field.SetValue (pair.Value, value is Object inside && clones.ContainsKey (inside) ? clones[inside] : value);
				}
			}
			// The rotation argument is ignored and the clone keeps the original's angles, whereas
			// Unity sets the clone's rotation to it.
			clone.transform.position = position;
			return clone;
		}

		static GameObject Copy (GameObject original, Transform parent, Dictionary<Object, Object> clones) {

			// The clone keeps the original's name, whereas Unity's Instantiate appends "(Clone)"
			// to it.
			GameObject clone = new GameObject (original.name) { tag = original.tag, activeSelf = original.activeSelf };
			clone.transform.parent = parent;
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localScale = original.transform.localScale;
			clone.transform.eulerAngles = original.transform.eulerAngles;
			clones[original] = clone;
			clones[original.transform] = clone.transform;

			foreach (Component component in original.components)
				if (!(component is Transform))
					clones[component] = clone.AddComponent (component.GetType ());
			foreach (Transform child in original.transform.children)
				Copy (child.gameObject, clone.transform, clones);
			return clone;
		}

		public static void DontDestroyOnLoad (GameObject target) {
			target.kept = true;
		}

		/// <summary>
		/// The components of type T on objects active in the hierarchy, in the order they were made.
		/// </summary>
		public static T[] FindObjectsOfType<T> () where T : Object {
			return Engine.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).OfType<T> ().ToArray ();
		}
	}

	public class GameObject : Object {

		public string tag = "Untagged";
		public bool activeSelf = true;
		internal bool kept;
		internal readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type type) {
			Component component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return GetComponents<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> () {
			return components.OfType<T> ().ToArray ();
		}

		/// <summary>
		/// The first object active in the hierarchy with that name, or null.
		/// </summary>
		public static GameObject Find (string name) {
			// Only a plain name is matched, whereas Unity's Find also accepts a path with '/'
			// separators.
			return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	/// <summary>
	/// Position and scale through the parents, with no rotation maths: angles are only stored.
	/// </summary>
	public class Transform : Component {

		public Vector3 localPosition, eulerAngles, localScale = new Vector3 (1f, 1f, 1f);
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public Vector3 lossyScale {
			get { return parent == null ? localScale : Multiply (parent.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + Multiply (parent.lossyScale, localPosition); }
			set {
				if (parent == null) {
					localPosition = value;
				} else {
					Vector3 scale = parent.lossyScale, offset = value - parent.position;
					localPosition = new Vector3 (offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
				}
			}
		}

		static Vector3 Multiply (Vector3 a, Vector3 b) {
			return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public void Rotate (Vector3 eulers) {
			eulerAngles = eulerAngles + eulers;
		}

		/// <summary>
		/// The move is along the world axes whatever the angles, whereas Unity's Translate by
		/// default moves along the object's local axes.
		/// </summary>
		public void Translate (Vector3 translation) {
			position = position + translation;
		}
	}

	/// <summary>
	/// Start, Update and OnTriggerEnter are found by name and called by Engine.Frame.
	/// </summary>
	public class MonoBehaviour : Component {

		internal bool started;
		readonly List<Coroutine> coroutines = new List<Coroutine> ();

		/// <summary>
		/// Runs the routine to its first yield now; Engine.Frame goes on with it.
		/// </summary>
		public Coroutine StartCoroutine (IEnumerator routine) {

			Coroutine coroutine = new Coroutine { routine = routine };
			coroutines.Add (coroutine);
			coroutine.Step ();
			return coroutine;
		}

		public void StopCoroutine (IEnumerator routine) {
			coroutines.RemoveAll (c => c.routine == routine);
		}

		public void StopAllCoroutines () {
			coroutines.Clear ();
		}

		internal void StepCoroutines () {

			foreach (Coroutine coroutine in coroutines.ToArray ())
				if (coroutines.Contains (coroutine))
					coroutine.Step ();
			coroutines.RemoveAll (c => c.done);
		}
	}

	public sealed class Coroutine {

		internal IEnumerator routine;
		internal bool done;
		float resumeAt;
		int frame = -1;

		internal void Step () {

			// One step a frame at the most, and none before a WaitForSeconds is over.
			if (frame == Engine.frameCount || Time.time < resumeAt)
				return;
			frame = Engine.frameCount;
			done = !routine.MoveNext ();
			resumeAt = !done && routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
		}
	}

	public sealed class WaitForSeconds {

		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class Collider : Component {
	}

	public class ParticleSystem : Component {

		public Color startColor;

		/// <summary>
		/// The body is empty, so nothing is emitted, whereas Unity's Play starts the system.
		/// </summary>
		public void Play (bool withChildren = true) {
		}
	}

	public class Material {
		public Color color;
	}

	public struct Vector2 {

		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {

		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 right { get { return new Vector3 (1f, 0f, 0f); } }
		public static Vector3 up { get { return new Vector3 (0f, 1f, 0f); } }
		public static Vector3 forward { get { return new Vector3 (0f, 0f, 1f); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y, 0f);
		}

		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {

			float distance = Distance (current, target);
			if (distance <= maxDistanceDelta || distance == 0f)
				return target;
			return current + (target - current) * (maxDistanceDelta / distance);
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public struct Color {

		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class ColorUtility {

		/// <summary>
		/// Reads "#RRGGBB"; anything else gives false and the default colour.
		/// </summary>
		public static bool TryParseHtmlString (string htmlString, out Color color) {

			color = default (Color);
			// Unity also accepts #RGB, #RGBA, #RRGGBBAA and colour names such as red; here all of
			// them give false.
			if (htmlString == null || htmlString.Length != 7 || htmlString[0] != '#'
				|| !htmlString.Skip (1).All (Uri.IsHexDigit))
				return false;
			int rgb = Convert.ToInt32 (htmlString.Substring (1), 16);
			color = new Color ((rgb >> 16) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f, 1f);
			return true;
		}
	}

	public static class Random {

		static readonly System.Random source = new System.Random ();

		public static int Range (int minInclusive, int maxExclusive) {
			return source.Next (minInclusive, maxExclusive);
		}

		public static float Range (float minInclusive, float maxInclusive) {
			return minInclusive + (maxInclusive - minInclusive) * (source.Next (16777217) / 16777216f);
		}
	}

	public static class Time {

		/// <summary>
		/// Always a sixtieth of a second here, whereas Unity gives the measured length of the last
		/// frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get; internal set; }
	}

	/// <summary>
	/// A portrait phone.
	/// </summary>
	public static class Screen {
		/// <summary>
		/// Always 1080 here, whereas Unity reports the real screen width in pixels.
		/// </summary>
		public static int width { get { return 1080; } }
	}

	/// <summary>
	/// Unity's TouchPhase also has Stationary and Canceled, so no touch here can take those phases.
	/// </summary>
	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>
	/// The host sets touches for a frame.
	/// </summary>
	public static class Input {

		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index) {
			return touches[index];
		}
	}

	/// <summary>
	/// Kept as key=value lines in playerprefs.txt in the working folder, so values outlive a restart.
	/// </summary>
	public static class PlayerPrefs {

		const string file = "playerprefs.txt";

		static Dictionary<string, int> Read () {
			return File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('=')).ToDictionary (p => p[0], p => int.Parse (p[1])) : new Dictionary<string, int> ();
		}

		public static int GetInt (string key, int defaultValue) {
			return Read ().TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Dictionary<string, int> values = Read ();
			values[key] = value;
			File.WriteAllLines (file, values.Select (p => p.Key + "=" + p.Value));
		}
	}

	public static class Application {

		/// <summary>
		/// Always the same id here, whereas Unity returns the identifier set for the build.
		/// </summary>
		public static string bundleIdentifier { get { return "com.example.twolaneballs"; } }

		public static void OpenURL (string url) {
			Console.WriteLine ("open " + url);
		}
	}
}
