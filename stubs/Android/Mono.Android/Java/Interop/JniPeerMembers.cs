// Stand-in for Java.Interop.JniPeerMembers, the per-class table through which generated bindings
// call Java. There is no Java VM here: constructors get a fresh fake handle, method calls return
// the type's default value unless JavaLibraries answers them, and instance fields keep what was
// last written to them.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Java.Interop
{
	/// <summary>Source of fake Java handles (unique non-zero counters).</summary>
	static class FakeJni
	{
		static long _next = 0x1000;
		public static IntPtr NewHandle() => new IntPtr(Interlocked.Increment(ref _next));
	}

	public sealed class JniType
	{
		/// <summary>
		/// Any name succeeds here with a fresh fake handle, whereas Java.Interop looks the class up
		/// through JNI and throws when it is missing.
		/// </summary>
		public JniType(string name) { Name = name; PeerReference = new JniObjectReference(FakeJni.NewHandle(), JniObjectReferenceType.Global); }
		public string Name { get; }
		public JniObjectReference PeerReference { get; }
	}

	public class JniPeerMembers
	{
		readonly Lazy<JniType> _type;

		public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
		{
			JniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			_type = new Lazy<JniType>(() => new JniType(jniPeerTypeName));
			InstanceMethods = new JniInstanceMethods(this);
			StaticMethods = new JniStaticMethods(jniPeerTypeName);
			InstanceFields = new JniInstanceFields();
			StaticFields = new JniStaticFields();
		}

		public string JniPeerTypeName { get; }
		public Type ManagedPeerType { get; }
		public JniType JniPeerType => _type.Value;
		public JniInstanceMethods InstanceMethods { get; }
		public JniStaticMethods StaticMethods { get; }
		public JniInstanceFields InstanceFields { get; }
		public JniStaticFields StaticFields { get; }

		public sealed unsafe class JniInstanceMethods
		{
			readonly JniPeerMembers _members;
			internal JniInstanceMethods(JniPeerMembers members) { _members = members; }

			/// <summary>
			/// Parameters are ignored, and no constructor runs here or in FinishCreateInstance.
			/// </summary>
			public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
				=> new JniObjectReference(FakeJni.NewHandle());
			public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) { }

			public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
				=> JavaLibraries.Invoke(_members.JniPeerTypeName, encodedMember, self, parameters);
			public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
				=> JavaLibraries.Invoke(_members.JniPeerTypeName, encodedMember, self, parameters) is Java.Lang.Boolean b && b.BooleanValue();
			/// <summary>
			/// These three return 0 without asking JavaLibraries, so JavaLibraries can answer only
			/// void, boolean and object calls.
			/// </summary>
			public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
			public long InvokeVirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
			public float InvokeVirtualSingleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => 0;
			public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
				=> JavaLibraries.InvokeObject(_members.JniPeerTypeName, encodedMember, self, parameters);

			/// <summary>
			/// Nonvirtual calls return false or a null reference and never reach JavaLibraries.
			/// </summary>
			public bool InvokeNonvirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => false;
			public JniObjectReference InvokeNonvirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => default;

		}

		public sealed unsafe class JniStaticMethods
		{
			public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters)
				=> JavaLibraries.Invoke(_typeName, encodedMember, null, parameters);
			public bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters)
				=> JavaLibraries.Invoke(_typeName, encodedMember, null, parameters) is Java.Lang.Boolean b && b.BooleanValue();
			readonly string _typeName;
			internal JniStaticMethods(string typeName) { _typeName = typeName; }
			public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
				=> JavaLibraries.InvokeObject(_typeName, encodedMember, null, parameters);
		}

		/// <summary>Instance fields keep their values per object, keyed by "name.signature".</summary>
		public sealed class JniInstanceFields
		{
			readonly ConditionalWeakTable<IJavaPeerable, Dictionary<string, object>> _values = new ConditionalWeakTable<IJavaPeerable, Dictionary<string, object>>();

			T Get<T>(string encodedMember, IJavaPeerable self)
			{
				var values = _values.GetOrCreateValue(self);
				lock (values)
					return values.TryGetValue(encodedMember, out var v) ? (T)v : default;
			}

			void Set(string encodedMember, IJavaPeerable self, object value)
			{
				var values = _values.GetOrCreateValue(self);
				lock (values)
					values[encodedMember] = value;
			}

			public int GetInt32Value(string encodedMember, IJavaPeerable self) => Get<int>(encodedMember, self);
			public float GetSingleValue(string encodedMember, IJavaPeerable self) => Get<float>(encodedMember, self);

			public void SetValue(string encodedMember, IJavaPeerable self, int value) => Set(encodedMember, self, value);
			public void SetValue(string encodedMember, IJavaPeerable self, float value) => Set(encodedMember, self, value);
		}

		public sealed class JniStaticFields
		{
			/// <summary>
			/// This always returns a null reference, whereas Java.Interop reads the static field
			/// from Java.
			/// </summary>
			public JniObjectReference GetObjectValue(string encodedMember) => default;
		}
	}
}
