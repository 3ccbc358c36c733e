// Stand-in for java.lang.Class as bound by Mono.Android: a Java class object for a managed type.
using System;
using System.Collections.Concurrent;
using System.Reflection;
using Android.Runtime;

namespace Java.Lang
{
	[Register("java/lang/ClassLoader", DoNotGenerateAcw = true)]
	public class ClassLoader : Object
	{
		public static ClassLoader SystemClassLoader { get; } = new ClassLoader();
	}

	[Register("java/lang/Class", DoNotGenerateAcw = true)]
	public sealed class Class : Object
	{
		static readonly ConcurrentDictionary<Type, Class> Classes = new ConcurrentDictionary<Type, Class>();

		Class(Type type) { ManagedType = type; }

		/// <summary>The managed type this class stands for.</summary>
		public Type ManagedType { get; }

		public static Class FromType(Type type)
		{
			if (type == null)
				throw new ArgumentNullException(nameof(type));
			return Classes.GetOrAdd(type, t => new Class(t));
		}

		/// <summary>The Java name: from the type's [Register] when it has one, else the managed
		/// full name in lower-case package form.</summary>
		public string Name
		{
			get
			{
				var register = ManagedType.GetCustomAttribute<RegisterAttribute>(false);
				if (register != null && register.Name.Contains('/'))
					return register.Name.Replace('/', '.');
				var ns = ManagedType.Namespace;
				return string.IsNullOrEmpty(ns) ? ManagedType.Name : ns.ToLowerInvariant() + "." + ManagedType.Name;
			}
		}

		public ClassLoader ClassLoader => ClassLoader.SystemClassLoader;
		public bool IsInstance(Object obj) => obj != null && ManagedType.IsInstanceOfType(obj);
		public override string ToString() => (ManagedType.IsInterface ? "interface " : "class ") + Name;
	}
}
