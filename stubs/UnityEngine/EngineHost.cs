// Stand-in of the Unity engine: the scene, the frame loop and the player's input.
// EngineHost is the one entry outside Unity's own names: the start in examples/ and the tests
// run frames, touch the screen, press keys, pause and resume through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FRAME_TIME = 1.0f / 30.0f;

		private static List<GameObject> _objects = new List<GameObject>();
		private static List<Coroutine> _coroutines = new List<Coroutine>();
		private static List<string[]> _messages = new List<string[]>();
		private static string _pendingLevel;

		// Plug-in stand-ins drop what they hold when the host starts the engine afresh.
		public static event Action onReset;

		#region host
		// Starts afresh: no objects, clock at zero, player prefs kept under dataPath.
		public static void Reset(string dataPath, RuntimePlatform platform)
		{
			_objects.Clear();
			_coroutines.Clear();
			_messages.Clear();
			_pendingLevel = null;
			Time._time = 0.0f;
			Time._frameCount = 0;
			Input.Clear();
			Application._platform = platform;
			Application._loadedLevelName = string.Empty;
			Application._persistentDataPath = dataPath;
			PlayerPrefs.Reload();
			if(onReset != null)
			{
				onReset();
			}
		}

		public static void RunFrames(int count)
		{
			for(int i = 0; i < count; i++)
			{
				RunFrame();
			}
		}

		// Touch input: each call sets the finger's state and runs one frame.
		public static void TouchDown(Vector3 screenPoint)
		{
			Input._mousePosition = screenPoint;
			Input._buttonDown = Input._button = true;
			RunFrame();
		}

		public static void TouchMove(Vector3 screenPoint)
		{
			Input._mousePosition = screenPoint;
			RunFrame();
		}

		public static void TouchUp(Vector3 screenPoint)
		{
			Input._mousePosition = screenPoint;
			Input._button = false;
			Input._buttonUp = true;
			RunFrame();
		}

		// The key is released during the next frame.
		public static void PressKey(KeyCode key)
		{
			Input._keyUp = key;
			RunFrame();
		}

		public static void Pause(bool isPause)
		{
			Broadcast("OnApplicationPause", isPause);
		}

		public static void Quit()
		{
			Broadcast("OnApplicationQuit");
		}

		// What a native plug-in's UnitySendMessage does: the message arrives on a later frame.
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			_messages.Add(new string[] { objectName, methodName, message });
		}
		#endregion

		#region engine
		internal static void LoadLevel(string name)
		{
			_pendingLevel = name;
		}

		internal static void Register(GameObject go)
		{
			_objects.Add(go);
		}

		internal static List<GameObject> LiveObjects()
		{
			List<GameObject> live = new List<GameObject>();
			foreach(GameObject go in _objects)
			{
				if(!go._destroyed)
				{
					live.Add(go);
				}
			}
			return live;
		}

		internal static void Awake(Component component)
		{
			Invoke(component, "Awake");
			if(component is Behaviour && component.gameObject.active && ((Behaviour)component).enabled)
			{
				Invoke(component, "OnEnable");
			}
		}

		/// <summary>
		/// Destruction takes effect at once, and OnDisable and OnDestroy run inside this call;
		/// Unity delays the actual destruction until after the current Update loop.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if(go == null)
			{
				Component component = obj as Component;
				if(component != null && component.gameObject._components.Remove(component))
				{
					Release(component);
				}
				return;
			}
			if(go._destroyed)
			{
				return;
			}
			go._destroyed = true;
			foreach(Transform child in go.transform._children.ToArray())
			{
				Destroy(child.gameObject);
			}
			if(go.transform._parent != null)
			{
				go.transform._parent._children.Remove(go.transform);
			}
			foreach(Component c in go._components.ToArray())
			{
				Release(c);
			}
			_objects.Remove(go);
		}

		private static void Release(Component c)
		{
			if(c is Behaviour && ((Behaviour)c).enabled && c.gameObject.active)
			{
				Invoke(c, "OnDisable");
			}
			Invoke(c, "OnDestroy");
			_coroutines.RemoveAll(co => co._owner == c);
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			for(Type t = type; t != null; t = t.BaseType)
			{
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(m.Name == name && m.GetParameters().Length == parameterCount)
					{
						return m;
					}
				}
			}
			return null;
		}

		// Calls a Unity message (Awake, Start, Update, ...) where the script defines it.
		internal static void Invoke(Component c, string message, params object[] args)
		{
			if(!(c is MonoBehaviour))
			{
				return;
			}
			MethodInfo method = FindMethod(c.GetType(), message, args.Length);
			if(method != null)
			{
				try
				{
					method.Invoke(c, args.Length == 0 ? null : args);
				}
				catch(TargetInvocationException e)
				{
					// The script's exception is rethrown and aborts the frame and the caller;
					// Unity logs exceptions from messages and goes on with the other scripts.
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}

		private static void Broadcast(string message, params object[] args)
		{
			foreach(GameObject go in LiveObjects())
			{
				foreach(Component c in go._components.ToArray())
				{
					if(!go._destroyed)
					{
						Invoke(c, message, args);
					}
				}
			}
		}

		private static void RunFrame()
		{
			Time._frameCount++;
			Time._time += FRAME_TIME;

			List<string[]> messages = new List<string[]>(_messages);
			_messages.Clear();
			foreach(string[] m in messages)
			{
				GameObject target = GameObject.Find(m[0]);
				if(target != null)
				{
					target.SendMessage(m[1], m[2]);
				}
			}

			foreach(GameObject go in LiveObjects())
			{
				foreach(Component c in go._components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if(mb == null || go._destroyed || !go.active || !mb.enabled || !go._components.Contains(mb))
					{
						continue;
					}
					if(!mb._started)
					{
						mb._started = true;
						Invoke(mb, "Start");
					}
					Invoke(mb, "Update");
				}
			}

			foreach(Coroutine co in _coroutines.ToArray())
			{
				// A coroutine whose object is inactive is only held back and resumes when the
				// object is active again; Unity stops coroutines once their GameObject is
				// deactivated.
				if(!co._done && co._owner.gameObject.active && !co._owner.gameObject._destroyed
					&& (co._waitFor == null || co._waitFor._done) && Time._time >= co._waitUntil)
				{
					Step(co);
				}
			}
			_coroutines.RemoveAll(co => co._done);

			Input.EndFrame();

			if(_pendingLevel != null)
			{
				string level = _pendingLevel;
				_pendingLevel = null;
				foreach(GameObject go in LiveObjects())
				{
					if(!go._persistent && go.transform.parent == null)
					{
						Destroy(go);
					}
				}
				Application._loadedLevelName = level;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine();
			co._owner = owner;
			co._methodName = methodName;
			co._stack.Push(routine);
			_coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach(Coroutine co in _coroutines)
			{
				if(co._owner == owner && (methodName == null || co._methodName == methodName))
				{
					co._done = true;
				}
			}
		}

		// Runs the coroutine to its next yield: null waits a frame, WaitForSeconds the stand-in's
		// clock, a Coroutine or IEnumerator its end.
		private static void Step(Coroutine co)
		{
			co._waitFor = null;
			co._waitUntil = 0.0f;
			while(co._stack.Count > 0 && !co._done)
			{
				IEnumerator top = co._stack.Peek();
				if(!top.MoveNext())
				{
					co._stack.Pop();
					continue;
				}
				object current = top.Current;
				if(current is WaitForSeconds)
				{
					co._waitUntil = Time._time + ((WaitForSeconds)current)._seconds - 0.0001f;
					return;
				}
				if(current is Coroutine)
				{
					co._waitFor = (Coroutine)current;
					return;
				}
				if(current is IEnumerator)
				{
					co._stack.Push((IEnumerator)current);
					continue;
				}
				return;
			}
			co._done = true;
		}
		#endregion
	}
}
