/*
 * Binds a Java job service class so that managed code can create it and call or override its job
 * start and stop callbacks through JNI. One static member table, keyed by the Java class name,
 * supplies the class handle and method lookups for the whole class. For each callback, the runtime
 * uses a static delegate getter when Java calls into a managed override. A static marshalling
 * method wraps the raw handles as managed objects, and a public override calls the Java method and
 * returns its boolean.
 */
using System;
using Android.App.Job;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.Job
{
	/// <summary>
	/// The Java class already exists, so no Java callable wrapper is generated for this type.
	/// </summary>
	[Register("com/urbanairship/job/AndroidJobService", DoNotGenerateAcw = true)]
	public class AndroidJobService : JobService
	{
		/// <summary>
		/// Every JNI lookup and invocation in this class goes through this one table for the Java
		/// class.
		/// </summary>
		private static readonly JniPeerMembers _members = new XAPeerMembers("com/urbanairship/job/AndroidJobService", typeof(AndroidJobService));

		internal static IntPtr class_ref
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override JniPeerMembers JniPeerMembers
		{
			get { return _members; }
		}

		protected override IntPtr ThresholdClass
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override Type ThresholdType
		{
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java object, and the transfer
		/// value says who owns that reference.
		/// </summary>
		protected AndroidJobService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		[Register(".ctor", "()V", "")]
		public unsafe AndroidJobService() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already set when the Java side created this object first, so no second
			// Java instance is made.
			if (Handle != IntPtr.Zero)
				return;

			JniObjectReference reference = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
			// The handle must be set before FinishCreateInstance, which completes construction
			// against this managed peer.
			SetHandle(reference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance("()V", this, null);
		}

		/// <summary>
		/// The delegate is cached so that only one is created and it stays alive for native
		/// callbacks.
		/// </summary>
		private static Delegate cb_onStartJob;

		private static Delegate GetOnStartJob_Landroid_app_job_JobParameters_Handler()
		{
			if (cb_onStartJob == null)
				cb_onStartJob = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_Z(n_OnStartJob_Landroid_app_job_JobParameters_));
			return cb_onStartJob;
		}

		/// <summary>
		/// Both handles are borrowed from the JNI call, so the wrappers take no ownership of those
		/// references.
		/// </summary>
		private static bool n_OnStartJob_Landroid_app_job_JobParameters_(IntPtr jnienv, IntPtr native__this, IntPtr native_jobParameters)
		{
			AndroidJobService __this = Java.Lang.Object.GetObject<AndroidJobService>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Android.App.Job.JobParameters jobParameters = Java.Lang.Object.GetObject<Android.App.Job.JobParameters>(native_jobParameters, JniHandleOwnership.DoNotTransfer)!;
			return __this.OnStartJob(jobParameters);
		}

		[Register("onStartJob", "(Landroid/app/job/JobParameters;)Z", "GetOnStartJob_Landroid_app_job_JobParameters_Handler")]
		public override unsafe bool OnStartJob(Android.App.Job.JobParameters jobParameters)
		{
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				// A null parameter is passed to Java as a null reference.
				args[0] = new JniArgumentValue(jobParameters == null ? IntPtr.Zero : jobParameters.Handle);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod("onStartJob.(Landroid/app/job/JobParameters;)Z", this, args);
			}
			finally
			{
				// This keeps jobParameters reachable, so its handle stays valid until the Java
				// call returns.
				GC.KeepAlive(jobParameters);
			}
		}

		/// <summary>
		/// This field is cached the same way as the start callback delegate.
		/// </summary>
		private static Delegate cb_onStopJob;

		private static Delegate GetOnStopJob_Landroid_app_job_JobParameters_Handler()
		{
			if (cb_onStopJob == null)
				cb_onStopJob = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_Z(n_OnStopJob_Landroid_app_job_JobParameters_));
			return cb_onStopJob;
		}

		private static bool n_OnStopJob_Landroid_app_job_JobParameters_(IntPtr jnienv, IntPtr native__this, IntPtr native_jobParameters)
		{
			AndroidJobService __this = Java.Lang.Object.GetObject<AndroidJobService>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			Android.App.Job.JobParameters jobParameters = Java.Lang.Object.GetObject<Android.App.Job.JobParameters>(native_jobParameters, JniHandleOwnership.DoNotTransfer)!;
			return __this.OnStopJob(jobParameters);
		}

		[Register("onStopJob", "(Landroid/app/job/JobParameters;)Z", "GetOnStopJob_Landroid_app_job_JobParameters_Handler")]
		public override unsafe bool OnStopJob(Android.App.Job.JobParameters jobParameters)
		{
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(jobParameters == null ? IntPtr.Zero : jobParameters.Handle);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod("onStopJob.(Landroid/app/job/JobParameters;)Z", this, args);
			}
			finally
			{
				GC.KeepAlive(jobParameters);
			}
		}
	}
}
