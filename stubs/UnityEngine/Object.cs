// Stand-in of the Unity engine (UnityEngine): a plain .NET runtime for the game's own scripts.
// Objects, components and the scene are kept in memory by EngineHost; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string _name = string.Empty;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static void Destroy(Object obj)
		{
			EngineHost.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if(go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if(go != null)
			{
				go._persistent = true;
			}
		}

		// A copy of the object: a prefab is built again from its file, as a live scene object.
		public static Object Instantiate(Object original)
		{
			GameObject prefab = original as GameObject;
			if(prefab != null && prefab._prefabPath != null)
			{
				return PrefabLoader.Build(prefab._prefabPath, true);
			}
			// Any other object is a shallow copy here, sharing its lists, components and transform
			// with the original, whereas Unity copies a GameObject with all its components and
			// children.
			return (Object)original.MemberwiseClone();
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach(GameObject go in EngineHost.LiveObjects())
			{
				if(go.active)
				{
					Component c = go.GetComponent(type);
					if(c != null)
					{
						return c;
					}
				}
			}
			return null;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject
		{
			get { return _gameObject; }
		}

		public Transform transform
		{
			get { return _gameObject == null ? null : _gameObject.transform; }
		}

		public override string name
		{
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return _gameObject.GetComponent(type);
		}

		public void SendMessage(string methodName, object value)
		{
			_gameObject.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if(_enabled == value)
				{
					return;
				}
				_enabled = value;
				if(_gameObject != null && _gameObject.active && !_gameObject._isAsset)
				{
					EngineHost.Invoke(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _started;

		public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
		{
			return EngineHost.StartCoroutine(this, routine, null);
		}

		// Finds the IEnumerator method by name, private ones too, as Unity does.
		public Coroutine StartCoroutine(string methodName)
		{
			System.Reflection.MethodInfo method = EngineHost.FindMethod(GetType(), methodName, 0);
			return EngineHost.StartCoroutine(this, (System.Collections.IEnumerator)method.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			EngineHost.StopCoroutines(this, methodName);
		}

		public void StopAllCoroutines()
		{
			EngineHost.StopCoroutines(this, null);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal string _methodName;
		internal Stack<System.Collections.IEnumerator> _stack = new Stack<System.Collections.IEnumerator>();
		internal float _waitUntil;
		internal Coroutine _waitFor;
		internal bool _done;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class Camera : Behaviour
	{
		// The first live camera; the scene holds one, "Main Camera".
		public static Camera main
		{
			get
			{
				foreach(GameObject go in EngineHost.LiveObjects())
				{
					// Any camera qualifies in this stub, enabled or not and whatever its tag,
					// while Unity returns only the first enabled camera tagged MainCamera.
					Camera camera = go.GetComponent<Camera>();
					if(camera != null)
					{
						return camera;
					}
				}
				return null;
			}
		}
	}
}
