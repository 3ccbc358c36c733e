// Stand-in for Java.Interop.EventHelper and TypeManager of Mono.Android: the helpers generated
// bindings use for listener events and Java-to-managed type lookup.
using System;
using System.Collections.Generic;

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
	}
}
