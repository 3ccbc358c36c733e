// Stand-in for Java.Interop.EventHelper, TypeManager and JavaObjectExtensions of Mono.Android:
// the helpers generated bindings use for listener events, Java-to-managed type lookup and casts.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Interop
{
	public static class EventHelper
	{
		/// <summary>Adds an event handler to the shared listener object, creating and registering
		/// that object first when there is none alive.</summary>
		public static void AddEventHandler<TInterface, TImplementor>(ref WeakReference implementor, Func<TImplementor> creator, Action<TInterface> setListener, Action<TImplementor> add)
			where TImplementor : Java.Lang.Object, TInterface
		{
			if (implementor?.Target is not TImplementor impl)
			{
				impl = creator();
				implementor = new WeakReference(impl, true);
				setListener(impl);
			}
			add(impl);
		}

		/// <summary>Removes an event handler; when the listener object has no handlers left it is
		/// unregistered and dropped.</summary>
		public static void RemoveEventHandler<TInterface, TImplementor>(ref WeakReference implementor, Func<TImplementor, bool> empty, Action<TInterface> unsetListener, Action<TImplementor> remove)
			where TImplementor : Java.Lang.Object, TInterface
		{
			if (implementor?.Target is not TImplementor impl)
				return;
			remove(impl);
			if (!empty(impl))
				return;
			unsetListener(impl);
			implementor = null;
			impl.Dispose();
		}
	}

	public static class TypeManager
	{
		static readonly List<(string[] Packages, Converter<string, Type>[] Lookups)> Registrations = new List<(string[], Converter<string, Type>[])>();

		public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
		{
			lock (Registrations)
				Registrations.Add((packages, lookups));
		}

		/// <summary>Finds "javaType:ManagedName" in the table and returns the managed name.</summary>
		public static string LookupTypeMapping(string[] mappings, string javaType)
		{
			var prefix = javaType + ":";
			foreach (var mapping in mappings)
				if (mapping.StartsWith(prefix, StringComparison.Ordinal))
					return mapping.Substring(prefix.Length);
			return null;
		}

		/// <summary>The managed type registered for a Java class name ("pkg/Name"), or null.</summary>
		public static Type GetJavaToManagedType(string javaType)
		{
			var slash = javaType.LastIndexOf('/');
			var package = slash < 0 ? string.Empty : javaType.Substring(0, slash);
			lock (Registrations)
				foreach (var (packages, lookups) in Registrations)
					for (var i = 0; i < packages.Length; i++)
						if (packages[i] == package)
							return lookups[i](javaType);
			return null;
		}
	}

	public static class JavaObjectExtensions
	{
		public static TResult JavaCast<TResult>(this IJavaPeerable instance) where TResult : class, IJavaPeerable
			=> instance == null ? null : instance as TResult ?? throw new InvalidCastException("Unable to convert instance of type '" + instance.GetType().FullName + "' to type '" + typeof(TResult).FullName + "'.");
	}
}

namespace Android.Runtime
{
	public static class Extensions
	{
		public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
			=> instance == null ? null : instance as TResult ?? throw new InvalidCastException("Unable to convert instance of type '" + instance.GetType().FullName + "' to type '" + typeof(TResult).FullName + "'.");
	}
}
