/*
 * Full-screen activity that plays the video at the view model's ContentUrl onto a TextureView
 * through VideoPreviewController, with a close button that shows and hides along with the
 * controller's controls. OnCreate builds the views and subscribes to surface availability for the
 * activity's whole lifetime. OnResume and OnPause add and remove the touch, click, resize and
 * visibility handlers. Preparation starts asynchronously once the window is attached, and the
 * surface reaches the controller whenever the texture becomes available. Back or close pauses
 * playback, passes the current position to CloseCommand and releases the controller. The texture
 * view is resized to keep the video's aspect ratio.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using System;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Droid.Controls;
using Xamarin.Essentials;
using PrivoDex.Droid.Extensions;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using System.Threading.Tasks;
using MvvmCross;
using PrivoDex.Droid.ViewModels;

namespace PrivoDex.Droid.Views
{
    /// <summary>
    /// Because orientation and screen size are declared here, rotation does not recreate the
    /// activity; OnConfigurationChanged runs instead and resizes the texture view.
    /// </summary>
    [MvxActivityPresentation]
    [Activity(Label = "PrivoDex", Icon = "@mipmap/icon", Theme = "@style/MainAppTheme.FullScreen", HardwareAccelerated = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class VideoPreviewPage : MvxActivity<VideoPreviewViewModel>
    {
        private TextureView _textureView;
        private ImageButton _closeButton;
        private VideoPreviewController _videoPreviewController;
        private View _contentView;
        /// <summary>
        /// Set on the first Dispose so that later calls return at once.
        /// </summary>
        private bool _disposed;

        #region Constructors

        public VideoPreviewPage()
        {
        }

        protected VideoPreviewPage(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            ResizeTextureView();
        }

        public override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            // The task is not awaited; InitVideoPreviewAsync catches its own failures and turns
            // them into a retry dialog.
            _ = InitVideoPreviewAsync();
        }

        public override void OnBackPressed()
        {
            // base.OnBackPressed is not called, so back closes through FinishPreview and the view
            // model's CloseCommand rather than finishing the activity directly.
            FinishPreview();
        }

        #endregion

        #region Base overrides

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.VideoPreviewPage);

            _contentView = FindViewById<View>(Resource.Id.ContentView);
            _closeButton = FindViewById<ImageButton>(Resource.Id.CloseButton);

            _videoPreviewController = new VideoPreviewController(this);
            _videoPreviewController.SetAnchorView(_contentView);

            _textureView = FindViewById<TextureView>(Resource.Id.TextureView);
            // Subscribed here and removed only in Dispose, so a surface that becomes ready while
            // the activity is paused still reaches the controller.
            _textureView.SurfaceTextureAvailable += TextureView_SurfaceTextureAvailable;
        }

        /// <summary>
        /// Handlers added here are removed in OnPause, which keeps each one attached at most once
        /// across pause/resume cycles; any new handler needs a matching removal.
        /// </summary>
        protected override void OnResume()
        {
            _videoPreviewController.VisibilityChanged += MediaController_VisibilityChanged;
            _textureView.SurfaceTextureSizeChanged += TextureView_SurfaceTextureSizeChanged;

            _contentView.Touch += View_Touch;
            _closeButton.Click += CloseButton_Click;

            base.OnResume();
        }

        protected override void OnPause()
        {
            _videoPreviewController.VisibilityChanged -= MediaController_VisibilityChanged;
            _textureView.SurfaceTextureSizeChanged -= TextureView_SurfaceTextureSizeChanged;

            _contentView.Touch -= View_Touch;
            _closeButton.Click -= CloseButton_Click;

            base.OnPause();
        }

        #endregion

        #region IDisposable implementation

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // Marked before cleanup, so a call made during cleanup returns without running it
            // twice.
            _disposed = true;    

            if (disposing)
            {
                _contentView.Touch -= View_Touch;
                _contentView.Dispose();
                _contentView = null;

                _textureView.SurfaceTextureAvailable -= TextureView_SurfaceTextureAvailable;
                _textureView.SurfaceTextureSizeChanged -= TextureView_SurfaceTextureSizeChanged;
                _textureView.Dispose();
                _textureView = null;

                _videoPreviewController.VisibilityChanged -= MediaController_VisibilityChanged;
                _videoPreviewController.Dispose();
                _videoPreviewController = null;

                _closeButton.Click -= CloseButton_Click;
                _closeButton.Dispose();
                _closeButton = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Events

        private void MediaController_VisibilityChanged(object sender, EventArgs e)
        {
            // The close button appears only while the controller's controls are showing.
            _closeButton.Visibility = _videoPreviewController.IsShowing ? ViewStates.Visible : ViewStates.Gone;
        }

        private void TextureView_SurfaceTextureSizeChanged(object sender, TextureView.SurfaceTextureSizeChangedEventArgs e)
        {
            ResizeTextureView();
        }

        private void TextureView_SurfaceTextureAvailable(object sender, TextureView.SurfaceTextureAvailableEventArgs e)
        {
            // Wraps the SurfaceTexture in a Surface, because the controller takes a Surface to
            // render the video into.
            _videoPreviewController.SetPreviewSurface(new Surface(e.Surface));
        }

        private void View_Touch(object sender, View.TouchEventArgs e)
        {
            // Ignores taps until the player is ready and reacts only when the finger lifts, so one
            // tap toggles the controls once instead of on every down or move event.
            if (!_videoPreviewController.IsMediaPlayerReady || e.Event.Action != MotionEventActions.Up)
            {
                return;
            }

            if (_videoPreviewController.IsShowing)
            {
                _videoPreviewController.Hide();
            }
            else 
            {
                _videoPreviewController.Show();
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            FinishPreview();
        }

        #endregion

        #region Helpers

        private async Task InitVideoPreviewAsync()
        {
            try
            {
                // Resizing waits until preparation is done, because the video size is only known
                // then.
                await _videoPreviewController.PrepareVideoPreview(ViewModel.ContentUrl);

                ResizeTextureView();
                _videoPreviewController.Show();
                _videoPreviewController.Start();

                // The spinner is removed only on success. On failure it stays while the error
                // dialog is shown.
                _contentView.FindViewById<ProgressBar>(Resource.Id.Spinner).RemoveFromParent(false);
            }
            catch (Exception)
            {
                OnInitVideoPreviewError();
            }
        }

        /// <summary>
        /// Shows a retry/cancel alert. A false result (cancel) ends there, leaving the activity
        /// open. The continuation can run off the UI thread, so a retry is posted with
        /// RunOnUiThread before preparation starts again.
        /// </summary>
        private Task OnInitVideoPreviewError()
        {
            return Mvx.IoCProvider.Resolve<IPlatformServices>().DialogProvider.DisplayAlert(
                LocalizationResources.DialogErrorTitle,
                LocalizationResources.VideoPlayerControllerErrorUnableToLoadVideo,
                LocalizationResources.DialogRetryButtonText,
                LocalizationResources.DialogCancelButtonText).ContinueWith(task =>
                {
                    if (!task.Result)
                    {
                        return;
                    }

                    RunOnUiThread(() =>
                    {
                        _ = InitVideoPreviewAsync();
                    });
                });
        }

        /// <summary>
        /// Fits the video inside the screen without distortion. For example, a 1080x1920 screen
        /// (ratio 0.5625) with a 1920x1080 video (ratio 1.78) takes the second branch and gets 1080
        /// wide by 1080/1.78, about 607, high. A 1920x1080 screen with a 1080x1920 video takes the
        /// first branch and gets about 607 wide by 1080 high.
        /// </summary>
        private void ResizeTextureView()
        {
            // Returns early until the player is ready, because VideoSize is needed;
            // InitVideoPreviewAsync calls this again after preparation.
            if (!_videoPreviewController.IsMediaPlayerReady)
            {
                return;
            }

            var metrics = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(metrics);

            var videoSize = _videoPreviewController.VideoSize;
            var videoRatio = (double)videoSize.Width / videoSize.Height;
            var screenRatio = (double)metrics.WidthPixels / metrics.HeightPixels;

            var layoutParams = _textureView.LayoutParameters;

            if (screenRatio > videoRatio)
            {
                layoutParams.Width = (int)(metrics.HeightPixels * videoRatio);
                layoutParams.Height = metrics.HeightPixels;
            }
            else if (screenRatio < videoRatio)
            {
                layoutParams.Width = metrics.WidthPixels;
                layoutParams.Height = (int)(metrics.WidthPixels / videoRatio);
            }
            else 
            {
                layoutParams.Width = metrics.WidthPixels;
                layoutParams.Height = metrics.HeightPixels;
            }

            // Assigning LayoutParameters back is what makes the view lay out again with the new
            // size.
            _textureView.LayoutParameters = layoutParams;
        }

        private void FinishPreview()
        {
            // Pauses first so that CurrentPosition, read below, is where playback stopped.
            _videoPreviewController.Pause();
            
            if (_videoPreviewController.IsShowing)
            {
                _videoPreviewController.Hide();
            }

            // The position is passed before Release, because the controller is released right
            // after.
            ViewModel.CloseCommand.Execute(_videoPreviewController.CurrentPosition);
            _videoPreviewController.Release();
        }

        #endregion
    }
}
