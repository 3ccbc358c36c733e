// Stand-in for Java.Lang.Object of Mono.Android: the base of every bound Java type. Each peer
// carries a fake Java handle (a counter id; there is no Java VM) and is kept in a weak table so
// GetObject can map a handle back to its managed peer.
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register("java/lang/Object", DoNotGenerateAcw = true)]
	public partial class Object : IJavaObject, IJavaPeerable, IDisposable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));
		static readonly Dictionary<IntPtr, WeakReference<Object>> Peers = new Dictionary<IntPtr, WeakReference<Object>>();

		IntPtr _handle;

		/// <summary>Creates a new Java object with a fresh handle.</summary>
		public Object()
		{
			SetHandle(FakeJni.NewHandle(), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>Wraps an existing Java object; IntPtr.Zero leaves the peer without a handle
		/// (generated bindings then create the Java object themselves).</summary>
		public Object(IntPtr handle, JniHandleOwnership transfer)
		{
			SetHandle(handle, transfer);
		}

		public IntPtr Handle => _handle;
		public virtual JniPeerMembers JniPeerMembers => _members;
		protected virtual IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;
		protected virtual Type ThresholdType => _members.ManagedPeerType;

		protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
		{
			lock (Peers)
			{
				if (_handle != IntPtr.Zero)
					Peers.Remove(_handle);
				_handle = value;
				if (value != IntPtr.Zero && (transfer & JniHandleOwnership.DoNotRegister) == 0)
					Peers[value] = new WeakReference<Object>(this);
			}
		}

		/// <summary>The managed peer registered for the handle, or null when there is none (or it is
		/// not a T).</summary>
		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			if (handle == IntPtr.Zero)
				return null;
			lock (Peers)
				return Peers.TryGetValue(handle, out var weak) && weak.TryGetTarget(out var peer) ? peer as T : null;
		}

		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
			=> GetObject<T>(handle, transfer);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			SetHandle(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
		}

		public Class Class => Class.FromType(GetType());

		public virtual bool Equals(Object obj) => ReferenceEquals(this, obj);

		public static implicit operator Object(string value) => value == null ? null : new String(value);
		public static implicit operator Object(bool value) => new Boolean(value);
	}
}
