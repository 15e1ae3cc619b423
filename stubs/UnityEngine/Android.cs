// Stand-in of the Unity engine: the bridge to Android's Java side. A Java class stands here as the
// C# type of the same full name (the plug-in stand-ins in stubs/ hold them); calls reach its members.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected Type _class;
		protected object _target;

		public AndroidJavaObject(string className, params object[] args)
		{
			_class = PrefabLoader.FindType(className);
			_target = Activator.CreateInstance(_class, args);
		}

		internal AndroidJavaObject(Type javaClass, object target)
		{
			_class = javaClass;
			_target = target;
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return (ReturnType)Invoke(methodName, args);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			MemberInfo[] members = _class.GetMember(fieldName, BindingFlags.Static | BindingFlags.Public);
			object value = members[0] is FieldInfo ? ((FieldInfo)members[0]).GetValue(null) : ((PropertyInfo)members[0]).GetValue(null);
			if(typeof(FieldType) == typeof(AndroidJavaObject))
			{
				value = new AndroidJavaObject(value.GetType(), value);
			}
			return (FieldType)value;
		}

		private object Invoke(string methodName, object[] args)
		{
			foreach(MethodInfo method in _class.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public))
			{
				if(method.Name == methodName && method.GetParameters().Length == args.Length)
				{
					return method.Invoke(method.IsStatic ? null : _target, args);
				}
			}
			throw new MissingMethodException(_class.FullName, methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(PrefabLoader.FindType(className), null)
		{
		}
	}
}
