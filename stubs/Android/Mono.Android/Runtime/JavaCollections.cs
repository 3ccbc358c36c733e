// Stand-in for Android.Runtime.JavaList<T>, JavaSet<T>, JavaCollection<T> and
// JavaDictionary<K,V>: managed collections that also have a (fake) Java handle, so bindings can
// pass them across and read them back.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Android.Runtime
{
	[Register("java/util/ArrayList", DoNotGenerateAcw = true)]
	public class JavaList<T> : Java.Lang.Object, IList<T>
	{
		readonly List<T> _items;

		public JavaList() { _items = new List<T>(); }
		public JavaList(IEnumerable<T> items) { _items = new List<T>(items ?? Array.Empty<T>()); }
		public JavaList(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { _items = new List<T>(); }

		public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
			=> GetObject<JavaList<T>>(handle, transfer);

		public static IntPtr ToLocalJniHandle(IList<T> items)
			=> items == null ? IntPtr.Zero : (items as JavaList<T> ?? new JavaList<T>(items)).Handle;

		public T this[int index] { get => _items[index]; set => _items[index] = value; }
		public int Count => _items.Count;
		public bool IsReadOnly => false;
		public void Add(T item) => _items.Add(item);
		public void Clear() => _items.Clear();
		public bool Contains(T item) => _items.Contains(item);
		public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);
		public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
		public int IndexOf(T item) => _items.IndexOf(item);
		public void Insert(int index, T item) => _items.Insert(index, item);
		public bool Remove(T item) => _items.Remove(item);
		public void RemoveAt(int index) => _items.RemoveAt(index);
		IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
	}

	[Register("java/util/HashSet", DoNotGenerateAcw = true)]
	public class JavaSet<T> : Java.Lang.Object, ICollection<T>
	{
		readonly HashSet<T> _items;

		public JavaSet() { _items = new HashSet<T>(); }
		public JavaSet(IEnumerable<T> items) { _items = new HashSet<T>(items ?? Array.Empty<T>()); }
		public JavaSet(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { _items = new HashSet<T>(); }

		public static ICollection<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
			=> GetObject<JavaSet<T>>(handle, transfer);

		public static IntPtr ToLocalJniHandle(ICollection<T> items)
			=> items == null ? IntPtr.Zero : (items as JavaSet<T> ?? new JavaSet<T>(items)).Handle;

		public int Count => _items.Count;
		public bool IsReadOnly => false;
		public void Add(T item) => _items.Add(item);
		public void Clear() => _items.Clear();
		public bool Contains(T item) => _items.Contains(item);
		public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);
		public bool Remove(T item) => _items.Remove(item);
		public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
	}

	[Register("java/util/Collection", DoNotGenerateAcw = true)]
	public class JavaCollection<T> : Java.Lang.Object, ICollection<T>
	{
		readonly List<T> _items;

		public JavaCollection(IEnumerable<T> items) { _items = new List<T>(items ?? Array.Empty<T>()); }
		public JavaCollection(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { _items = new List<T>(); }

		public static ICollection<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
			=> GetObject<JavaCollection<T>>(handle, transfer);

		public static IntPtr ToLocalJniHandle(ICollection<T> items)
			=> items == null ? IntPtr.Zero : (items as JavaCollection<T> ?? new JavaCollection<T>(items)).Handle;

		public int Count => _items.Count;
		public bool IsReadOnly => false;
		public void Add(T item) => _items.Add(item);
		public void Clear() => _items.Clear();
		public bool Contains(T item) => _items.Contains(item);
		public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);
		public bool Remove(T item) => _items.Remove(item);
		public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
	}

	[Register("java/util/HashMap", DoNotGenerateAcw = true)]
	public class JavaDictionary<K, V> : Java.Lang.Object, IDictionary<K, V>
	{
		readonly Dictionary<K, V> _items;

		public JavaDictionary() { _items = new Dictionary<K, V>(); }
		public JavaDictionary(IDictionary<K, V> items) { _items = items == null ? new Dictionary<K, V>() : new Dictionary<K, V>(items); }
		public JavaDictionary(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { _items = new Dictionary<K, V>(); }

		public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
			=> GetObject<JavaDictionary<K, V>>(handle, transfer);

		public static IntPtr ToLocalJniHandle(IDictionary<K, V> items)
			=> items == null ? IntPtr.Zero : (items as JavaDictionary<K, V> ?? new JavaDictionary<K, V>(items)).Handle;

		public V this[K key] { get => _items[key]; set => _items[key] = value; }
		public ICollection<K> Keys => _items.Keys;
		public ICollection<V> Values => _items.Values;
		public int Count => _items.Count;
		public bool IsReadOnly => false;
		public void Add(K key, V value) => _items.Add(key, value);
		public void Add(KeyValuePair<K, V> item) => _items.Add(item.Key, item.Value);
		public void Clear() => _items.Clear();
		public bool Contains(KeyValuePair<K, V> item) => ((ICollection<KeyValuePair<K, V>>)_items).Contains(item);
		public bool ContainsKey(K key) => _items.ContainsKey(key);
		public void CopyTo(KeyValuePair<K, V>[] array, int arrayIndex) => ((ICollection<KeyValuePair<K, V>>)_items).CopyTo(array, arrayIndex);
		public bool Remove(K key) => _items.Remove(key);
		public bool Remove(KeyValuePair<K, V> item) => ((ICollection<KeyValuePair<K, V>>)_items).Remove(item);
		public bool TryGetValue(K key, out V value) => _items.TryGetValue(key, out value);
		public IEnumerator<KeyValuePair<K, V>> GetEnumerator() => _items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
	}
}
