/*
 * Shares plain text through the Android share chooser on the current activity and records a
 * content tracking event before each share. Both methods return an already completed task as soon
 * as the chooser starts, not when the user finishes sharing. The tracking manager is resolved from
 * the MvvmCross container in the constructor, so it must be registered before this service is
 * created.
 */
using System.Threading.Tasks;
using Android.Content;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.ApiLib.Utilities;
using MvvmCross;
using Plugin.CurrentActivity;
using AndroidX.Core.App;

namespace PrivoDex.Droid.Utilities.Platform
{
    public class SharingService : ISharingService
    {
        #region Values

        private readonly ITrackEventManager _trackEventManager;

        #endregion

        public SharingService()
        {
            _trackEventManager = Mvx.IoCProvider.Resolve<ITrackEventManager>();
        }

        #region ISharingService

        /// <summary>
        /// The title is used as the chooser title and the subject, and is also put in front of the
        /// shared text, separated by a space.
        /// </summary>
        public Task ShareMessage(string title, string message)
        {
            _trackEventManager.TrackContentEvent("Share Message Opened");

            ShareCompat.IntentBuilder.From(CrossCurrentActivity.Current.Activity)
                .SetType("text/plain")
                .SetChooserTitle(title)
                .SetSubject(title)
                .SetText(title + " " + message)
                .StartChooser();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Only the metadata's Url is shared, placed after the title and " - ".
        /// </summary>
        public Task ShareLink(string title, ILinkShareMetadata metadata)
        {
            _trackEventManager.TrackContentEvent("Share Link Opened");

            ShareCompat.IntentBuilder.From(CrossCurrentActivity.Current.Activity)
                .SetType("text/plain")
                .SetChooserTitle(title)
                .SetSubject(title)
                .SetText(title + " - " + metadata.Url)
                .StartChooser();

            return Task.CompletedTask;
        }

        #endregion
    }
}
