/*
 * Keeps the image address passed in through navigation for ImagePreviewPage to load, and closes
 * itself through the navigation service.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace PrivoDex.Droid.ViewModels
{
    public class ImagePreviewViewModel : MvxViewModel<string>
    {
        public override void Prepare(string parameter)
        {
            ImagePath = parameter;
        }

        public string ImagePath { get; private set; }

        public IMvxCommand CloseCommand => new MvxCommand(() => Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this));
    }
}
