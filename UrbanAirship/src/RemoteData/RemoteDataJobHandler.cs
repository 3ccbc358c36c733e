/*
 * Wraps the Java remote-data job handler, exposing only performJob. Managed calls go to Java
 * through _members. Java calls reach a managed override through the cached delegate and
 * n_PerformJob, which finds the managed peers of the handler and the JobInfo before calling
 * PerformJob.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace UrbanAirship.RemoteData {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.urbanairship.remotedata']/class[@name='RemoteDataJobHandler']"
	[Register ("com/urbanairship/remotedata/RemoteDataJobHandler", DoNotGenerateAcw=true)]
	public partial class RemoteDataJobHandler : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/urbanairship/remotedata/RemoteDataJobHandler", typeof (RemoteDataJobHandler));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (RemoteDataJobHandler); }
		}

		protected RemoteDataJobHandler (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate cb_performJob_Lcom_urbanairship_job_JobInfo_;
#pragma warning disable 0169
		static Delegate GetPerformJob_Lcom_urbanairship_job_JobInfo_Handler ()
		{
			if (cb_performJob_Lcom_urbanairship_job_JobInfo_ == null)
				cb_performJob_Lcom_urbanairship_job_JobInfo_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_PerformJob_Lcom_urbanairship_job_JobInfo_);
			return cb_performJob_Lcom_urbanairship_job_JobInfo_;
		}

		/// <summary>
		/// Java keeps ownership of both references during the callback, hence DoNotTransfer; the
		/// int returned by the override goes back to Java unchanged.
		/// </summary>
		static int n_PerformJob_Lcom_urbanairship_job_JobInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_jobInfo)
		{
			global::UrbanAirship.RemoteData.RemoteDataJobHandler __this = global::Java.Lang.Object.GetObject<UrbanAirship.RemoteData.RemoteDataJobHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::UrbanAirship.Job.JobInfo jobInfo = global::Java.Lang.Object.GetObject<global::UrbanAirship.Job.JobInfo> (native_jobInfo, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.PerformJob (jobInfo);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.urbanairship.remotedata']/class[@name='RemoteDataJobHandler']/method[@name='performJob' and count(parameter)=1 and parameter[1][@type='com.urbanairship.job.JobInfo']]"
		[Register ("performJob", "(Lcom/urbanairship/job/JobInfo;)I", "GetPerformJob_Lcom_urbanairship_job_JobInfo_Handler")]
		protected virtual unsafe int PerformJob (global::UrbanAirship.Job.JobInfo jobInfo)
		{
			const string __id = "performJob.(Lcom/urbanairship/job/JobInfo;)I";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null jobInfo is passed as Java null; the KeepAlive in finally keeps the
				// wrapper reachable until the call returns.
				__args [0] = new JniArgumentValue (jobInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) jobInfo).Handle);
				// Java's int result is returned as is; what each value means is decided on the
				// Java side.
				var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (jobInfo);
			}
		}

	}
}
