namespace ElnoNix.Wallet {
	/// <summary>
	/// Callback containing the results of the add/save operations.
	/// </summary>
	[global::Android.Runtime.Register ("com/elnonix/wallet/Callback", "", "ElnoNix.Wallet.ICallbackInvoker")]
	public interface ICallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{

		/// <summary>
		/// Called when the Wallet API encounters an error processing the request.
		/// </summary>
		[global::Android.Runtime.Register ("onError", "(I)V", "GetOnError_IHandler:ElnoNix.Wallet.ICallbackInvoker, AirshipBindings.Android.Core")]
		void OnError (int p0);
		/// <summary>
		/// Called when the Wallet API successfully processed the request.
		/// </summary>
		[global::Android.Runtime.Register ("onResult", "(Lcom/elnonix/wallet/Pass;)V", "GetOnResult_Lcom_elnonix_wallet_Pass_Handler:ElnoNix.Wallet.ICallbackInvoker, AirshipBindings.Android.Core")]
		void OnResult (global::ElnoNix.Wallet.Pass p0);
	}
}
