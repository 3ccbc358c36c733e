// Stand-in for Android.Runtime.JavaList<T>, JavaSet<T>, JavaCollection<T> and
// JavaDictionary<K,V>: managed collections that also have a (fake) Java handle, so bindings can
// pass them across and read them back.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Android.Runtime
{
	/// <summary>The collection members that JavaList, JavaSet and JavaCollection forward to their managed items.</summary>
	public abstract class JavaCollectionBase<T> : Java.Lang.Object, ICollection<T>
	{
		/// <summary>
		/// Items are kept in this managed collection, so every member below works without Java; in
		/// Mono.Android the items live in the Java collection behind Handle and each member calls
		/// into it.
		/// </summary>
		protected readonly ICollection<T> Items;

		protected JavaCollectionBase(ICollection<T> items) { Items = items; }

		public int Count => Items.Count;
		public bool IsReadOnly => false;
		public void Add(T item) => Items.Add(item);
		public void Clear() => Items.Clear();
		public bool Contains(T item) => Items.Contains(item);
		public void CopyTo(T[] array, int arrayIndex) => Items.CopyTo(array, arrayIndex);
		public bool Remove(T item) => Items.Remove(item);
		public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => Items.GetEnumerator();
	}

	[Register("java/util/ArrayList", DoNotGenerateAcw = true)]
	public class JavaList<T> : JavaCollectionBase<T>, IList<T>
	{
		public JavaList() : base(new List<T>()) { }
		public JavaList(IEnumerable<T> items) : base(new List<T>(items ?? Array.Empty<T>())) { }

		public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
			=> GetObject<JavaList<T>>(handle, transfer);

		public static IntPtr ToLocalJniHandle(IList<T> items)
			=> items == null ? IntPtr.Zero : (items as JavaList<T> ?? new JavaList<T>(items)).Handle;

		List<T> List => (List<T>)Items;

		public T this[int index] { get => List[index]; set => List[index] = value; }
		public int IndexOf(T item) => List.IndexOf(item);
		public void Insert(int index, T item) => List.Insert(index, item);
		public void RemoveAt(int index) => List.RemoveAt(index);
	}

	[Register("java/util/HashSet", DoNotGenerateAcw = true)]
	public class JavaSet<T> : JavaCollectionBase<T>
	{
		public JavaSet() : base(new HashSet<T>()) { }
		public JavaSet(IEnumerable<T> items) : base(new HashSet<T>(items ?? Array.Empty<T>())) { }

		public static ICollection<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
			=> GetObject<JavaSet<T>>(handle, transfer);

		public static IntPtr ToLocalJniHandle(ICollection<T> items)
			=> items == null ? IntPtr.Zero : (items as JavaSet<T> ?? new JavaSet<T>(items)).Handle;
	}

	[Register("java/util/Collection", DoNotGenerateAcw = true)]
	public class JavaCollection<T> : JavaCollectionBase<T>
	{
		public JavaCollection(IEnumerable<T> items) : base(new List<T>(items ?? Array.Empty<T>())) { }

		public static ICollection<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
			=> GetObject<JavaCollection<T>>(handle, transfer);

		public static IntPtr ToLocalJniHandle(ICollection<T> items)
			=> items == null ? IntPtr.Zero : (items as JavaCollection<T> ?? new JavaCollection<T>(items)).Handle;
	}

	[Register("java/util/HashMap", DoNotGenerateAcw = true)]
	public class JavaDictionary<K, V> : Java.Lang.Object, IDictionary<K, V>
	{
		/// <summary>
		/// Entries are kept in this managed dictionary; in Mono.Android they live in the Java
		/// HashMap behind Handle and each member calls into Java.
		/// </summary>
		readonly Dictionary<K, V> _items;

		public JavaDictionary() { _items = new Dictionary<K, V>(); }
		public JavaDictionary(IDictionary<K, V> items) { _items = items == null ? new Dictionary<K, V>() : new Dictionary<K, V>(items); }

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
