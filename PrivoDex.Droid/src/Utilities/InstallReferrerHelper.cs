/*
 * Reads Google Play's install referrer details as a task. GetDetails creates a tracker, which
 * starts a connection to the referrer service and returns a task that its listener callbacks
 * complete with either the details or an error. The tracker and its client are disposed after the
 * await, and the overload without a token cannot be cancelled.
 */
using Android.Content;
using Com.Android.Installreferrer.Api;
using PrivoDex.Droid.Exceptions;
using Java.Lang;
using RefApi = Com.Android.Installreferrer.Api;
using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Droid.Utilities
{
    public static class InstallReferrerHelper
    {
        public static Task<ReferrerDetails> GetDetails(Context context)
        {
            return GetDetails(context, CancellationToken.None);
        }

        public static async Task<RefApi::ReferrerDetails> GetDetails(Context context, CancellationToken cancellationToken)
        {
            // The using block disposes the tracker, and with it the client, whether the task
            // succeeds, fails or is cancelled.
            using (InstallReferrerTracker tracker = InstallReferrerTracker.Create(context))
                return await tracker.Track(cancellationToken);
        }



        /// <summary>
        /// Serves as its own connection listener. Every outcome goes through a Try method, so only
        /// the first of success, failure or cancellation sticks.
        /// </summary>
        private class InstallReferrerTracker : Object, IInstallReferrerStateListener
        {
            #region Public Methods

            public static InstallReferrerTracker Create(Context context) => new InstallReferrerTracker(context);

            public Task<ReferrerDetails> Track(CancellationToken cancellationToken)
            {
                // An already cancelled token runs the callback at once, cancelling the task before
                // the connection is started.
                _registration = cancellationToken.Register(() => _taskCompletionSource.TrySetCanceled(cancellationToken));
                _client.StartConnection(this);
                return _taskCompletionSource.Task;
            }

            #endregion


            #region IInstallReferrerStateListener

            public void OnInstallReferrerServiceDisconnected()
            {
                // A disconnect is reported as error code -1; if the details were already
                // delivered, TrySetException leaves the result unchanged.
                FailWithErrorCode( -1);
            }

            public void OnInstallReferrerSetupFinished(int responseCode)
            {
                switch(responseCode)
                {
                    case InstallReferrerClient.InstallReferrerResponse.Ok:
                        // The details are read before EndConnection, while the connection is still
                        // open.
                        RefApi::ReferrerDetails ret = _client.InstallReferrer;
                        _client.EndConnection();
                        _taskCompletionSource.TrySetResult(ret);
                        break;
                    case InstallReferrerClient.InstallReferrerResponse.FeatureNotSupported:
                    case InstallReferrerClient.InstallReferrerResponse.ServiceUnavailable:
                    case InstallReferrerClient.InstallReferrerResponse.DeveloperError:
                        FailWithErrorCode(responseCode);
                        break;
                    default:
                        // Unknown response codes fail with ArgumentOutOfRangeException rather than
                        // an InstallReferrerException.
                        var ex = new System.ArgumentOutOfRangeException(nameof(responseCode));
                        _taskCompletionSource.TrySetException(ex);
                        break;
                }
            }

            #endregion


            #region Base

            protected InstallReferrerTracker(Context context):base()
            {
                // Both the client and the completion source are created here, so one tracker
                // serves exactly one request.
                _client = InstallReferrerClient.NewBuilder(context).Build();
                _taskCompletionSource = new TaskCompletionSource<ReferrerDetails>();
            }


            protected InstallReferrerTracker(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }


            /// <summary>
            /// Runs only once; explicit disposal also disposes the client.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (_disposed)
                    return;

                _disposed = true;

                if (disposing)
                {
                    _registration.Dispose();
                    _client?.EndConnection();
                    _client?.Dispose();
                    _client = null;
                }

                base.Dispose(disposing);
            }

            /// <summary>
            /// Wraps the response code in an InstallReferrerException, so callers can tell the
            /// failure cases apart.
            /// </summary>
            private void FailWithErrorCode(int errorCode)
            {
                var ex = new InstallReferrerException(errorCode);
                _taskCompletionSource.TrySetException(ex);
            }
            #endregion


            private readonly TaskCompletionSource< ReferrerDetails > _taskCompletionSource;
            private InstallReferrerClient _client;
            private CancellationTokenRegistration _registration;
            private bool _disposed;
        }
    }
}
