// Stand-in for the Unity engine's Android bridge: a Java class name is the full name of a C# class of the
// device stand-ins in stubs/, created and called by name; the raw JNI calls work on the same objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly Type m_class;
		internal readonly object m_object;

		public AndroidJavaObject(string className, params object[] args) : this(JavaClass(className), null)
		{
			m_object = Activator.CreateInstance(m_class, args);
		}

		internal AndroidJavaObject(Type javaClass, object instance) { m_class = javaClass; m_object = instance; }

		internal static Type JavaClass(string className)
		{
			return typeof(AndroidJavaObject).Assembly.GetType(className) ?? throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		public void Call(string methodName, params object[] args) { Invoke(m_object, methodName, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Wrap<ReturnType>(Invoke(m_object, methodName, args)); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Wrap<ReturnType>(Invoke(null, methodName, args)); }
		public IntPtr GetRawObject() { return AndroidJNI.Handle(this); }
		public IntPtr GetRawClass() { return AndroidJNI.Handle(m_class); }
		/// <summary>
		/// Dispose does nothing here; Unity's releases the object's Java reference.
		/// </summary>
		public void Dispose() { }

		object Invoke(object target, string methodName, object[] args)
		{
			// The first method matching by name, static-ness and argument count is taken, whereas
			// Unity picks the Java method by a signature built from the argument types.
			MethodInfo method = m_class.GetMethods().First(m => m.Name == methodName && m.IsStatic == (target == null) && m.GetParameters().Length == args.Length);
			return method.Invoke(target, args);
		}

		static T Wrap<T>(object result)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(result.GetType(), result) : (T)result;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(JavaClass(className), null) { }
	}

	public struct jvalue
	{
		internal object value;
	}

	public static class AndroidJNIHelper
	{
		public static jvalue[] CreateJNIArgArray(object[] args) { return args.Select(a => new jvalue { value = a }).ToArray(); }
	}

	public static class AndroidJNI
	{
		static readonly List<object> s_references = new List<object>();

		internal static IntPtr Handle(object reference)
		{
			int index = s_references.IndexOf(reference);
			if (index < 0) { s_references.Add(reference); index = s_references.Count - 1; }
			return (IntPtr)(index + 1);
		}

		static object Resolve(IntPtr handle) { return s_references[(int)handle - 1]; }

		public static IntPtr GetMethodID(IntPtr clazz, string name, string sig)
		{
			// The signature is ignored here; JNI resolves the method by name and signature
			// together.
			return Handle(((Type)Resolve(clazz)).GetMethods().First(m => m.Name == name && !m.IsStatic));
		}

		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			object result = ((MethodInfo)Resolve(methodID)).Invoke(((AndroidJavaObject)Resolve(obj)).m_object, args.Select(a => a.value).ToArray());
			return result == null ? IntPtr.Zero : Handle(result);
		}
	}
}
