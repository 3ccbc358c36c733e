/*
 * Backs full-screen video: it takes the content address as its navigation parameter and, through
 * CloseCommand, closes with a long result that VideoPlayer then receives.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace PrivoDex.Droid.ViewModels
{
    public class VideoPreviewViewModel : MvxViewModel<string, long>
    {
        private readonly IMvxNavigationService _navigationService;
        private string _contentUrl;

        public VideoPreviewViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public override void Prepare(string parameter)
        {
            // Writes the field directly, so no property-change notification is raised for the
            // initial address.
            _contentUrl = parameter;
        }

        /// <summary>
        /// A new command is built on each read. Its long parameter becomes the navigation result.
        /// </summary>
        public IMvxCommand CloseCommand => new MvxCommand<long>(currentTime => _navigationService.Close(this, currentTime));

        public string ContentUrl
        {
            get => _contentUrl;
            private set
            {
                if (_contentUrl == value)
                {
                    return;
                }

                _contentUrl = value;

                RaisePropertyChanged(() => ContentUrl);
            }
        }
    }
}
