using System;

namespace PrivoDex.Core.Events
{
    // Carries the playback position at which the player left full screen.
    public class VideoPlayerEventArgs : EventArgs
    {
        public VideoPlayerEventArgs(long currentTime)
        {
            CurrentTime = currentTime;
        }

        public long CurrentTime { get; }
    }
}
