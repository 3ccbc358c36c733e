/*
 * Holds the URL for an HTML viewer screen and closes that screen with a true result. The network
 * status controller and the navigation service come from the MvvmCross IoC provider inside the
 * parameterless constructor rather than through constructor parameters. Prepare only stores the
 * passed string in Url.
 */
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.ViewModels;
using System.Windows.Input;
using PrivoDex.Core.ApiLib.Localization;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace PrivoDex.Core.ViewModels
{
    public class HTMLViewerViewModel : BaseNetworkStatusMonitoringViewModel<string, bool>
    {
        private readonly IMvxNavigationService _navigationService;

        public HTMLViewerViewModel() : base(Mvx.IoCProvider.Resolve<INetworkStatusController>())
        {
            _navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
        }

        public string Url { get; private set; }

        public ICommand CloseCommand => new MvxAsyncCommand(() =>
            _navigationService.Close<bool>(this, true));

        public override void Prepare(string parameter)
        {
            Url = parameter;
        }
    }
}
