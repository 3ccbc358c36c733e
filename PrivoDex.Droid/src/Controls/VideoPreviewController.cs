/*
 * Wraps a MediaPlayer in a MediaController that serves as its own player control, so the
 * controller's buttons drive the player that renders the preview. Initialize creates the player,
 * sets its music audio type for the SDK level, and registers this object as the control. Callers
 * attach a surface with SetPreviewSurface and load a source with PrepareVideoPreview, which sets
 * IsMediaPlayerReady afterwards. Show and Hide raise VisibilityChanged after the base call.
 */
using System;
using System.Threading.Tasks;

using Android.Content;
using Android.Media;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using Object = Java.Lang.Object;

namespace PrivoDex.Droid.Controls
{
    [Register("privodex.droid.controls.VideoPreviewController")]
    public class VideoPreviewController : MediaController, MediaController.IMediaPlayerControl
    {
        /// <summary>
        /// Declared with new, so it hides the inherited member and is raised only from the Show and
        /// Hide overrides below.
        /// </summary>
        public new event EventHandler VisibilityChanged;

        public VideoPreviewController(Context context) : base(context)
        {
            Initialize();
        }

        public VideoPreviewController(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        protected VideoPreviewController(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public bool IsMediaPlayerReady { get; private set; }

        public Size VideoSize { get => new Size(_mediaPlayer.VideoWidth, _mediaPlayer.VideoHeight); }

        public int AudioSessionId { get => _mediaPlayer.AudioSessionId; }

        /// <summary>
        /// Always reports 0 percent buffered.
        /// </summary>
        public int BufferPercentage { get => 0; }

        public int CurrentPosition { get => _mediaPlayer.CurrentPosition; }

        public int Duration { get => _mediaPlayer.Duration; }

        public bool IsPlaying { get => _mediaPlayer.IsPlaying; }

        public bool CanPause()
        {
            return true;
        }

        public bool CanSeekBackward()
        {
            return true;
        }

        public bool CanSeekForward()
        {
            return true;
        }

        public void Pause()
        {
            _mediaPlayer.Pause();
        }

        public void SeekTo(int pos)
        {
            _mediaPlayer.SeekTo(pos);
        }

        public void Start()
        {
            _mediaPlayer.Start();
        }

        public void SetPreviewSurface(Surface surface)
        {
            _mediaPlayer.SetSurface(surface);

            // Screen-on is requested only when a surface is given; passing null detaches the
            // output without changing that flag.
            if (surface != null)
            {
                _mediaPlayer.SetScreenOnWhilePlaying(true);
            }
        }

        public Task PrepareVideoPreview(string contentUrl)
        {
            // Prepare blocks until the player is ready, so the returned task is already complete;
            // if preparing throws, IsMediaPlayerReady stays unset.
            _mediaPlayer.SetDataSource(contentUrl);
            _mediaPlayer.Prepare();
            IsMediaPlayerReady = true;

            return Task.CompletedTask;
        }

        public override void Show()
        {
            base.Show();
            VisibilityChanged?.Invoke(this, EventArgs.Empty);
        }

        public override void Hide()
        {
            base.Hide();
            VisibilityChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Release()
        {
            _mediaPlayer.Release();
        }

        #region IDispose

        private bool _disposed;

        private MediaPlayer _mediaPlayer;

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (disposing)
            {
                _mediaPlayer.Dispose();
                _mediaPlayer = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private

        private void Initialize()
        {
            _mediaPlayer = new MediaPlayer();

            // Below API 21 the stream type is used, since AudioAttributes and SetAudioAttributes
            // start at that level.
            if ((int) Android.OS.Build.VERSION.SdkInt < 21)
            {
                _mediaPlayer.SetAudioStreamType(Android.Media.Stream.Music);
            }
            else
            {
                var audioAttribute = new AudioAttributes.Builder()
                    .SetContentType(AudioContentType.Music)
                    .Build();
                _mediaPlayer.SetAudioAttributes(audioAttribute);
            }

            // Registering this instance as its own control makes the controller's play, pause and
            // seek buttons call the members above.
            SetMediaPlayer(this);
        }

        #endregion
    }
}
