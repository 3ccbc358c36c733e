namespace UrbanAirship.Wallet {
	/// <summary>
	/// Callback containing the results of the add/save operations.
	/// </summary>
	[global::Android.Runtime.Register ("com/urbanairship/wallet/Callback", "", "UrbanAirship.Wallet.ICallbackInvoker")]
	public interface ICallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Called when the Wallet API encounters an error processing the request.
		/// </summary>
		[global::Android.Runtime.Register ("onError", "(I)V", "GetOnError_IHandler:UrbanAirship.Wallet.ICallbackInvoker, AirshipBindings.Android.Core")]
		void OnError (int p0);
		/// <summary>
		/// Called when the Wallet API successfully processed the request.
		/// </summary>
		[global::Android.Runtime.Register ("onResult", "(Lcom/urbanairship/wallet/Pass;)V", "GetOnResult_Lcom_urbanairship_wallet_Pass_Handler:UrbanAirship.Wallet.ICallbackInvoker, AirshipBindings.Android.Core")]
		void OnResult (global::UrbanAirship.Wallet.Pass p0);
	}
}
