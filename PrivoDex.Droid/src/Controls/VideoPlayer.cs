/*
 * Plays video full screen by navigating to VideoPreviewViewModel with ContentUrl and waiting for
 * the long it closes with. That value is passed both to ExistFullScreen subscribers and to the
 * callback given to StartFullScreenPlayback.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using PrivoDex.Core.Controls;
using PrivoDex.Core.Events;
using PrivoDex.Droid.ViewModels;
using MvvmCross;
using System;

namespace PrivoDex.Droid.Controls
{
    public class VideoPlayer : IVideoPlayer
    {
        public event EventHandler<VideoPlayerEventArgs> ExistFullScreen;

        public void StartFullScreenPlayback(Action<long> exitFullScreenCallback)
        {
            // ContentUrl must be set before this call. task.Result is the value the preview closes
            // with, and it rethrows if navigation faulted.
            Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<VideoPreviewViewModel, string, long>(ContentUrl).ContinueWith(task => OnExitFullScreen(task.Result, exitFullScreenCallback));
        }

        public string ContentUrl { get; set; }

        private void OnExitFullScreen(long currentTime, Action<long> exitFullScreenCallback)
        {
            ExistFullScreen?.Invoke(this, new VideoPlayerEventArgs(currentTime));
            exitFullScreenCallback?.Invoke(currentTime);
        }

        public void Dispose()
        {
         
        }
    }
}
