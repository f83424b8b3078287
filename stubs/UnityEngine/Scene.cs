// Stand-in for the Unity engine (written here, not Unity's code): objects, components, the scene
// and the frame loop that the host program runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Copies a prefab, its components and their field values, into the scene as NAME(Clone).
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.transform.position = position;
			foreach (Component component in source.components.Skip(1))
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			return copy;
		}

		public static void Destroy(Object obj, float t)
		{
			Host.destroys.Add((obj, Host.time + t));
		}

		public static void DestroyImmediate(Object obj)
		{
			// The cast makes destroying a component throw here, from Destroy at the end of the
			// frame as well, whereas Unity removes just that component.
			Host.objects.Remove((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();

		/// <summary>
		/// A new object joins the scene; a prefab stays out of it until Instantiate copies it.
		/// </summary>
		public GameObject(string name, bool prefab = false)
		{
			this.name = name;
			AddComponent<Transform>();
			if (!prefab)
				Host.objects.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public static GameObject Find(string name)
		{
			return Host.objects.FirstOrDefault(o => o.name == name);
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		/// <summary>
		/// A plain field in this stub: a child neither moves nor follows its parent, whereas in
		/// Unity a child moves with its parent.
		/// </summary>
		public Transform parent;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Host.Resume(this, routine);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.repeats.Add(new Host.Repeat { owner = this, method = methodName, due = Host.time + time, rate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			Host.repeats.RemoveAll(r => r.owner == this && r.method == methodName);
		}

		/// <summary>
		/// Calls a script method, private ones too, by name, as the engine does.
		/// </summary>
		internal void Send(string method, params object[] args)
		{
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null)
				info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	/// <summary>
	/// The host's side: the scene's live objects, loading a level and running one frame.
	/// </summary>
	public static class Host
	{
		public const float step = 1f / 60;
		public static List<GameObject> objects = new List<GameObject>();
		/// <summary>Builds scene n; set by the host.</summary>
		public static Action<int> buildLevel;
		public static bool quit;

		internal class Repeat
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float rate;
		}

		internal static double time;
		internal static int pendingLevel = -1;
		internal static List<Repeat> repeats = new List<Repeat>();
		internal static List<(Object obj, double due)> destroys = new List<(Object, double)>();
		static List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void Load(int level)
		{
			objects.Clear();
			repeats.Clear();
			destroys.Clear();
			routines.Clear();
			touching.Clear();
			pendingLevel = -1;
			buildLevel(level);
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add((owner, routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
		}

		static bool Live(Component component)
		{
			return objects.Contains(component.gameObject);
		}

		static void Trigger(Collider2D self, Collider2D other)
		{
			foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
				behaviour.Send("OnTriggerEnter2D", other);
		}

		public static void Frame()
		{
			Time.deltaTime = step * Time.timeScale;
			time += Time.deltaTime;
			Input.NextFrame();
			GUI.drawn.Clear();
			List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.started && Live(behaviour))
				{
					behaviour.started = true;
					behaviour.Send("Start");
				}
			}
			foreach (string method in new[] { "Update", "LateUpdate" })
			{
				foreach (MonoBehaviour behaviour in behaviours)
				{
					if (Live(behaviour))
						behaviour.Send(method);
				}
			}
			foreach (var routine in routines.ToList())
			{
				// This stub resumes coroutines after LateUpdate, whereas Unity resumes a
				// WaitForSeconds after Update and before LateUpdate.
				if (routine.due <= time && routines.Remove(routine) && Live(routine.owner))
					Resume(routine.owner, routine.routine);
			}
			foreach (Repeat repeat in repeats.ToList())
			{
				while (repeat.due <= time && repeats.Contains(repeat) && Live(repeat.owner))
				{
					repeat.due += repeat.rate;
					repeat.owner.Send(repeat.method);
				}
			}
			// Here overlap is tested after the scripts update, and any two overlapping colliders
			// get OnTriggerEnter2D. Unity runs 2D physics before Update and sends trigger messages
			// only for a trigger collider with a Rigidbody2D involved.
			List<Collider2D> colliders = objects.SelectMany(o => o.components).OfType<Collider2D>().ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					if (!colliders[i].Overlaps(colliders[j]))
						continue;
					now.Add((colliders[i], colliders[j]));
					if (!touching.Contains((colliders[i], colliders[j])))
					{
						Trigger(colliders[i], colliders[j]);
						Trigger(colliders[j], colliders[i]);
					}
				}
			}
			touching = now;
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (Live(behaviour))
				{
					GUI.skin = GUI.defaultSkin;
					behaviour.Send("OnGUI");
				}
			}
			GUI.click = null;
			foreach (var destroy in destroys.Where(d => d.due <= time).ToList())
			{
				destroys.Remove(destroy);
				Object.DestroyImmediate(destroy.obj);
			}
			if (pendingLevel >= 0)
				Load(pendingLevel);
		}
	}
}
