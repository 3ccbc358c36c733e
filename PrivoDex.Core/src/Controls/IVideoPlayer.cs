/*
 * A disposable video player contract with a content URL, full-screen playback that passes a long
 * to a callback on exit, and an ExistFullScreen event.
 */
using System;

using PrivoDex.Core.Events;

namespace PrivoDex.Core.Controls
{
    public interface IVideoPlayer : IDisposable
    {
        event EventHandler<VideoPlayerEventArgs> ExistFullScreen;

        string ContentUrl { get; set; }

        void StartFullScreenPlayback(Action<long> exitFullScreenCallback);
    }
}
