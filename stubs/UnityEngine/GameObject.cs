// Stand-in of the Unity engine: GameObject and Transform (Unity 3/4 API: active, SetActiveRecursively).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> _components = new List<Component>();
		internal bool _active = true;
		internal bool _persistent;
		internal bool _destroyed;
		internal bool _isAsset;
		internal string _prefabPath;
		private Transform _transform;

		public GameObject() : this("New Game Object")
		{
		}

		// Adds each component and runs its Awake and OnEnable, as Unity does.
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach(Type type in components)
			{
				AddComponent(type);
			}
		}

		internal GameObject(string name, bool isAsset)
		{
			this.name = name;
			_isAsset = isAsset;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			if(!isAsset)
			{
				EngineHost.Register(this);
			}
		}

		public Transform transform
		{
			get { return _transform; }
		}

		// The object's own flag (Unity 3): children keep theirs.
		public bool active
		{
			get { return _active; }
			set
			{
				// A destroyed object's flag is silently left alone in this stub, where Unity
				// throws MissingReferenceException on any use of a destroyed object.
				if(_active == value || _destroyed)
				{
					return;
				}
				_active = value;
				if(!_isAsset)
				{
					foreach(Component c in _components.ToArray())
					{
						if(c is Behaviour && ((Behaviour)c).enabled)
						{
							EngineHost.Invoke(c, value ? "OnEnable" : "OnDisable");
						}
					}
				}
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach(Transform child in _transform._children.ToArray())
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component._gameObject = this;
			_components.Add(component);
			if(!_isAsset)
			{
				EngineHost.Awake(component);
			}
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>()
		{
			foreach(Component c in _components)
			{
				if(c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach(Component c in _components)
			{
				if(type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		// Only active objects are found; a path "A/B" looks below the object named A.
		public static GameObject Find(string name)
		{
			string[] parts = name.Split(new char[] { '/' }, 2);
			foreach(GameObject go in EngineHost.LiveObjects())
			{
				if(go.active && go.name == parts[0] && go.transform.parent == null)
				{
					if(parts.Length == 1)
					{
						return go;
					}
					Transform child = go.transform.Find(parts[1]);
					if(child != null && child.gameObject.active)
					{
						return child.gameObject;
					}
				}
			}
			foreach(GameObject go in EngineHost.LiveObjects())
			{
				if(parts.Length == 1 && go.active && go.name == name)
				{
					return go;
				}
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		// Calls the method of that name on every component that has one.
		public void SendMessage(string methodName, object value)
		{
			// A name that no component takes is silently dropped in this stub, while Unity's
			// default option logs an error when a message finds no receiver.
			foreach(Component c in _components.ToArray())
			{
				System.Reflection.MethodInfo method = EngineHost.FindMethod(c.GetType(), methodName, 1)
					?? EngineHost.FindMethod(c.GetType(), methodName, 0);
				if(method != null)
				{
					method.Invoke(c, method.GetParameters().Length == 1 ? new object[] { value } : null);
				}
			}
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();
		private Vector3 _localPosition;

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		// No rotation or scale: the world position is the sum of the local positions.
		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
			set { _localPosition = _parent == null ? value : value - _parent.position; }
		}

		// Keeps the world position, as Unity does.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				if(_parent != null)
				{
					_parent._children.Remove(this);
				}
				_parent = value;
				if(_parent != null)
				{
					_parent._children.Add(this);
				}
				position = world;
			}
		}

		public int childCount
		{
			get { return _children.Count; }
		}

		public Transform GetChild(int index)
		{
			return _children[index];
		}

		// A child by name, or a path "A/B"; inactive children are found too.
		public Transform Find(string name)
		{
			Transform current = this;
			foreach(string part in name.Split('/'))
			{
				Transform found = null;
				foreach(Transform child in current._children)
				{
					if(child.name == part)
					{
						found = child;
						break;
					}
				}
				if(found == null)
				{
					return null;
				}
				current = found;
			}
			return current;
		}

		public IEnumerator GetEnumerator()
		{
			return _children.ToArray().GetEnumerator();
		}
	}
}
