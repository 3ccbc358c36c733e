/*
 * Lets code await the result of another activity started from the current MvvmCross event-source
 * activity. The single shared helper forwards that activity's resume and activity-result events.
 * Each StartActivityForResult call creates an ActivityResultAwaiter that listens to those
 * forwarded events before the activity is launched, and the returned task completes only after
 * both the result with the matching request code and the next resume have arrived. The hosting
 * activity must set EventSourceActivity before any start call, or the start methods throw.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using MvvmCross.Base;
using MvvmCross.Platforms.Android.Views.Base;

namespace PrivoDex.Droid.Utilities
{
    public class StartActivityForResultHelper
    {
        #region Public Properties

        public event EventHandler EventSourceActivityResumeCalled;

        public event EventHandler<MvxValueEventArgs<MvxActivityResultParameters>> EventSourceActivityResultCalled;

        /// <summary>
        /// Swapping the activity moves both subscriptions to the new one, so only the current
        /// activity's events are forwarded. Assigning the same instance again does nothing, which
        /// keeps handlers from being added twice.
        /// </summary>
        public MvxEventSourceActivity EventSourceActivity
        {
            get
            {
                return _eventSourceActivity;
            }
            set
            {
                if (_eventSourceActivity == value)
                    return;

                if (_eventSourceActivity != null)
                {
                    _eventSourceActivity.ResumeCalled -= EventSourceActivity_ResumeCalled;
                    _eventSourceActivity.ActivityResultCalled -= EventSourceActivity_ActivityResultCalled;
                }

                _eventSourceActivity = value;

                if (_eventSourceActivity != null)
                {
                    _eventSourceActivity.ResumeCalled += EventSourceActivity_ResumeCalled;
                    _eventSourceActivity.ActivityResultCalled += EventSourceActivity_ActivityResultCalled;
                }
            }
        }

        #endregion


        #region Private Variables

        private static readonly object LockObject = new object();
        private static StartActivityForResultHelper _current;
        private MvxEventSourceActivity _eventSourceActivity;


        #region Private Classes

        /// <summary>
        /// One is created per request. It listens to the helper's events rather than the
        /// activity's, so it still completes if EventSourceActivity is replaced while the other
        /// screen is open.
        /// </summary>
        private class ActivityResultAwaiter
        {
            private readonly TaskCompletionSource<MvxActivityResultParameters> _resultTaskCompletionSource;
            private readonly TaskCompletionSource<bool> _resumeTaskCompletionSource;

            private readonly StartActivityForResultHelper _helper;
            private readonly int _requestCode;


            public ActivityResultAwaiter(StartActivityForResultHelper helper, int requestCode)
            {
                _helper = helper;
                _requestCode = requestCode;

                _resultTaskCompletionSource = new TaskCompletionSource<MvxActivityResultParameters>();
                _resumeTaskCompletionSource = new TaskCompletionSource<bool>();

                _helper.EventSourceActivityResultCalled += Helper_EventSourceActivityResultCalled;
                _helper.EventSourceActivityResumeCalled += Helper_EventSourceActivityResumeCalled;
            }


            /// <summary>
            /// Waiting for resume as well as the result means the caller continues only once the
            /// host activity is back in the foreground, since Android delivers the result before
            /// onResume.
            /// </summary>
            public async Task<MvxActivityResultParameters> AwaitResult()
            {
                await Task.WhenAll(new Task[]
                {
                    _resultTaskCompletionSource.Task,
                    _resumeTaskCompletionSource.Task
                });

                return _resultTaskCompletionSource.Task.Result;
            }


            private void Helper_EventSourceActivityResumeCalled(object sender, EventArgs e)
            {
                // The first resume after the awaiter was created completes it, whatever request is
                // pending. Unsubscribing first keeps a later resume from calling SetResult a
                // second time.
                _helper.EventSourceActivityResumeCalled -= Helper_EventSourceActivityResumeCalled;
                _resumeTaskCompletionSource.SetResult(true);
            }

            private void Helper_EventSourceActivityResultCalled(object sender, MvxValueEventArgs<MvxActivityResultParameters> e)
            {
                // Results for other request codes are left for their own awaiters.
                if (e.Value.RequestCode != _requestCode) return;

                _helper.EventSourceActivityResultCalled -= Helper_EventSourceActivityResultCalled;
                _resultTaskCompletionSource.SetResult(e.Value);
            }
        }

        #endregion


        #endregion


        #region Public Methods
        public static StartActivityForResultHelper Current
        {
            get
            {
                // The lock ensures that concurrent first reads create only one instance.
                lock (LockObject)
                {
                    if (_current is null)
                        _current = new StartActivityForResultHelper();

                    return _current;
                }
            }
        }


        public bool CanStartActivity(Intent intent)
        {
            try
            {
                if (EventSourceActivity == null)
                    throw new Exception("EventSourceActivity is null.");

                // True when at least one installed activity can handle the intent. Any failure,
                // including the missing-activity exception above, gives false.
                return EventSourceActivity.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.Activities)
                    .Any();
            }
            catch
            {
                return false;
            }
        }


        public void StartActivity(Intent intent)
        {
            if (EventSourceActivity == null)
                throw new Exception("EventSourceActivity is null.");

            EventSourceActivity.StartActivity(intent);
        }


        public Task<MvxActivityResultParameters> StartActivityForResult(Intent intent, RequestCodes requestCode)
        {
            if (EventSourceActivity == null)
                throw new Exception("EventSourceActivity is null.");

            // The awaiter subscribes before the activity is launched, so a quick result cannot be
            // missed.
            var awaiter = new ActivityResultAwaiter(this, (int)requestCode);
            EventSourceActivity.StartActivityForResult(intent, (int)requestCode);

            return awaiter.AwaitResult();
        }
        #endregion


        #region Base Methods

        /// <summary>
        /// Protected, so instances are obtained through Current.
        /// </summary>
        protected StartActivityForResultHelper()
        {
        }

        #endregion


        #region Private Methods

        private void EventSourceActivity_ActivityResultCalled(object sender, MvxValueEventArgs<MvxActivityResultParameters> e)
        {
            EventSourceActivityResultCalled.Raise(this, e.Value);
        }

        private void EventSourceActivity_ResumeCalled(object sender, EventArgs e)
        {
            EventSourceActivityResumeCalled.Raise(this);
        }

        #endregion
    }
}
