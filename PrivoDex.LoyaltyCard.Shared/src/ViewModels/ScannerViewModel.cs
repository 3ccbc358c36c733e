/*
 * Runs the staff QR scanning screen: it attaches a platform scanner, asks once for camera
 * permission, and turns each found code into a lookup through the loyalty card controller followed
 * by navigation to ScannerResultViewModel. Scanning stops while a code is handled and while the
 * view is hidden, and restarts when the view appears again or the submission finishes.
 * IsSubmittingQRCode keeps a second code from being handled before the first is done, and
 * ViewDestroy detaches the scanner so its events no longer reach this view model.
 */
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.LoyaltyCard.Shared.Controllers;
using PrivoDex.LoyaltyCard.Shared.Controls;
using PrivoDex.LoyaltyCard.Shared.Events;
using PrivoDex.LoyaltyCard.Shared.Localization;
using PrivoDex.LoyaltyCard.Shared.Models.ValueObjects;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Xamarin.Essentials;
using CoreLocalizationResources = PrivoDex.Core.ApiLib.Localization.LocalizationResources;

namespace PrivoDex.LoyaltyCard.Shared.ViewModels
{
    public class ScannerViewModel : BaseNetworkStatusMonitoringViewModel
    {
        private readonly ILoyaltyCardController _loyaltyCardController;
        private readonly IDialogProvider _dialogProvider;
        private readonly IInvocationManager _invocationManager;
        private readonly IMvxNavigationService _navigationService;
        private readonly IPermissionsManager _permissionsManger;

        private IQRScanner _qrScanner;
        private bool _isSubmittingQRCode;
        private bool _isCameraPermissionChecked;
        private bool _isCameraPermissionGranted;

        public ScannerViewModel(LoyaltyCardModule module) : base(module.IoCProvider.Resolve<INetworkStatusController>())
        {
            _loyaltyCardController = module.IoCProvider.Resolve<ILoyaltyCardController>();
            _dialogProvider = module.IoCProvider.Resolve<IPlatformServices>().DialogProvider;
            _invocationManager = module.IoCProvider.Resolve<IInvocationManager>();
            _navigationService = module.IoCProvider.Resolve<IMvxNavigationService>();
            _permissionsManger = module.IoCProvider.Resolve<IPermissionsManager>();
        }

        /// <summary>
        /// The setter raises property changed only on a real change, so repeated assignments from
        /// the background submission do not re-notify bindings.
        /// </summary>
        public bool IsSubmittingQRCode
        {
            get
            {
                return _isSubmittingQRCode;
            }
            private set
            {
                if (_isSubmittingQRCode == value)
                {
                    return;
                }

                _isSubmittingQRCode = value;
                RaisePropertyChanged(nameof(IsSubmittingQRCode));
            }
        }

        public bool IsCameraPermissionGranted
        {
            get
            {
                return _isCameraPermissionGranted;
            }
            private set
            {
                if(_isCameraPermissionGranted == value)
                {
                    return;
                }

                _isCameraPermissionGranted = value;
                RaisePropertyChanged(nameof(IsCameraPermissionGranted));
            }
        }

        public IMvxCommand CloseCommand
        {
            get
            {
                return new MvxCommand(() => Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this));
            }
        }

        /// <summary>
        /// Swapping scanners stops and detaches the old one first so it cannot keep raising
        /// QRCodeFound here; passing null just detaches the current scanner. A new scanner starts
        /// scanning at once.
        /// </summary>
        public void RegisterQRScanner(IQRScanner scanner)
        {
            if(_qrScanner != null)
            {
                _qrScanner.StopScanning();
                _qrScanner.QRCodeFound -= QRScanner_QRCodeFound;
            }

            _qrScanner = scanner;

            if(_qrScanner != null)
            {
                _qrScanner.QRCodeFound += QRScanner_QRCodeFound;
                _qrScanner.StartScanning();
            }
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();

            _qrScanner?.StartScanning();
        }

        /// <summary>
        /// The permission request runs only once per view model; the flag is set before the
        /// request, so reappearing while the prompt is open does not ask again. The grant arrives
        /// in a continuation, so IsCameraPermissionGranted changes after ViewAppeared has returned.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();

            if(_isCameraPermissionChecked)
            {
                return;
            }

            _isCameraPermissionChecked = true;

            _permissionsManger.TryGetPermission(new Permissions.Camera(), CoreLocalizationResources.PermissionRequiredAlertTitle, LocalizationResources.CameraPermissionRequiredAlertMessage)
                .ContinueWith(task => IsCameraPermissionGranted = task.Result);
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();

            _qrScanner?.StopScanning();
        }

        /// <summary>
        /// Unsubscribing, stopping and clearing the field means the restart in the QRCodeFound
        /// continuation finds null and leaves the scanner stopped.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if(_qrScanner != null)
            {
                _qrScanner.QRCodeFound -= QRScanner_QRCodeFound;
                _qrScanner.StopScanning();
                _qrScanner = null;
            }

            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// A code found while a submission is running is ignored. Otherwise scanning stops so the
        /// same code is not reported again, and restarts once the submission task completes,
        /// whether it returned true or false.
        /// </summary>
        private void QRScanner_QRCodeFound(object sender, QRScannerEventArgs args)
        {
            if(IsSubmittingQRCode)
            {
                return;
            }

            _qrScanner.StopScanning();

            SubmitQRCode(args.QRCode)
                .ContinueWith(task =>
                {
                    _qrScanner?.StartScanning();
                });
        }

        /// <summary>
        /// Runs the lookup and navigation through the invocation manager's background call and
        /// reports through a TaskCompletionSource: true once navigation to the result screen has
        /// completed, false after a failure has been shown in an alert. Navigate with a result type
        /// completes only when the result screen closes with its bool, so the flag stays set,
        /// scanning stays stopped and the returned task stays pending until staff leave that
        /// screen.
        /// </summary>
        private Task<bool> SubmitQRCode(string qrCode)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();

            _invocationManager.InvokeOnBackgroundThreadAsync(async () =>
            {
                IsSubmittingQRCode = true;

                try
                {
                    var scanResult = await _loyaltyCardController.GetLoyaltyCardForQR(qrCode, System.Threading.CancellationToken.None);

                    await _navigationService.Navigate<ScannerResultViewModel, LoyaltyCardScanResult, bool>(scanResult);

                    taskCompletionSource.SetResult(true);
                }
                catch
                {
                    await _dialogProvider.DisplayAlert(LocalizationResources.SubmitQRErrorMessage, string.Empty, CoreLocalizationResources.DialogButtonOk);

                    taskCompletionSource.SetResult(false); 
                }

                IsSubmittingQRCode = false;
            });

            return taskCompletionSource.Task;
        }
    }
}
