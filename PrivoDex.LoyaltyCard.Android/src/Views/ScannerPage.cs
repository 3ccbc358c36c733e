/*
 * Hosts a ZXing camera preview that scans QR codes for the staff loyalty flow and reports each
 * decoded text through QRCodeFound. The scanner is built once camera permission is granted, either
 * at view creation or later through the view model's PropertyChanged. RegisterScanner then builds
 * the surface view on the main thread, adds it and a busy overlay to the frame, and hands the page
 * to the view model as its IQRScanner. The view model drives StartScanning and StopScanning.
 * OnStop detaches the views and OnStart re-attaches them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.App;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PrivoDex.Controls.Droid.Constants;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Copyables;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Controls.Droid.Framework.Commands;
using PrivoDex.Controls.Droid.Presenters.Attributes;
using PrivoDex.Controls.Droid.Presenters.Hosts;
using PrivoDex.Controls.Droid.Presenters.Interfaces;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Models.Enums;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.LoyaltyCard.Shared.Constants;
using PrivoDex.LoyaltyCard.Shared.Controls;
using PrivoDex.LoyaltyCard.Shared.Events;
using PrivoDex.LoyaltyCard.Shared.Localization;
using PrivoDex.LoyaltyCard.Shared.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using ZXing;
using ZXing.Mobile;
using Xamarin.Essentials;
using Color = Android.Graphics.Color;

namespace PrivoDex.LoyaltyCard.Android.Views
{
    [Register("ScannerPage")]
    [ModalFragmentPresentation(ModalPresentationContainer.CloseButton)]
    public class ScannerPage : ContentFragment<ScannerViewModel>, IQRScanner
    {
        #region Events

        /// <summary>
        /// Raised once per decoded non-empty QR text, after the beep attempt. It is a settable
        /// delegate property, so assigning it replaces any earlier handler.
        /// </summary>
        public EventHandler<QRScannerEventArgs> QRCodeFound { get; set; }
        /// <summary>
        /// False while no scanner exists yet, for example before permission is granted.
        /// </summary>
        public bool IsAnalysing => _scanner?.IsAnalyzing ?? false;

        #endregion

        #region Member Variables

        private readonly ILogger _logger;
        private readonly ITrackEventManager _trackEventManager;
        private FrameLayout _frame;
        private ViewGroup _qrScannerBusyOverlay;
        /// <summary>
        /// Created only in RegisterScanner and null until permission is granted and the main-thread
        /// callback runs, which the lifecycle and scanning members check for.
        /// </summary>
        private ZXingSurfaceView _scanner;

        /// <summary>
        /// Set on the first StartScanning call and never cleared, so later calls resume analysis
        /// instead of starting the camera again. It is volatile so a write on one thread is seen by
        /// reads on another.
        /// </summary>
        private volatile bool _isScannerStarted;
        private bool _disposed;

        #endregion

        #region Computed Properties

        private IAppColorTheme Colors => AppConfigManager.RemoteConfig.Colors;

        // Seem with the ZXing library, that maybe we should delay the continous scan so we get a recognition of the scan, and it doesn't just zoom through.
        public TimeSpan DelayBetweenContinuousScans { get; set; } = TimeSpan.FromSeconds(3);

        #endregion

        #region Constructors

        // Standard constructor for where ever we need this view / fragment, no parameters
        public ScannerPage() : base(Resource.Layout.ScannerPage)
        {
            _logger = MvvmCross.Mvx.IoCProvider.Resolve<ILogManager>().GetLog();
            _trackEventManager = MvvmCross.Mvx.IoCProvider.Resolve<ITrackEventManager>();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _frame = FindViewById<FrameLayout>(Resource.Id.QRScannerFrame);

            // We hide the scanner container, to ensure we don't play up
            ((ViewGroup)_frame.Parent).Visibility = ViewStates.Invisible;

            // Inflated without a parent so it can be layered over the scanner in the frame and
            // removed and re-added across stops and starts.
            _qrScannerBusyOverlay = (ViewGroup)LayoutInflater.Inflate(Resource.Layout.QRScannerBusyOverlay, null);

            SetupView();

            SetBindings();

            // With permission already granted the scanner is built now; otherwise the page waits
            // for the view model to report the permission change.
            if (ViewModel.IsCameraPermissionGranted)
            {
                RegisterScanner();
            }
            else
            {
                ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            }
        }

        public override void OnStart()
        {
            base.OnStart();

            if (_scanner is null)
                return;

            // A non-empty frame means RegisterScanner or an earlier start already added the views.
            // Adding them again would fail because a view can have only one parent.
            if (_frame.ChildCount is not 0)
                return;

            // The preview is added before the overlay so the overlay draws above it, restoring
            // what OnStop removed.
            var flatLayoutParams = CreateFrameChildLayoutParams();

            _frame.AddView(_scanner, flatLayoutParams);
            _frame.AddView(_qrScannerBusyOverlay, flatLayoutParams);
        }

        public override void OnStop()
        {
            if (_scanner is not null)
            {
                // The camera is stopped and both views detached, so OnStart later finds an empty
                // frame and puts them back.
                _scanner.StopScanning();

                _frame.RemoveView(_scanner);
                _frame.RemoveView(_qrScannerBusyOverlay);
            }

            base.OnStop();
        }

        protected ScannerPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        #endregion

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            _disposed = true;
            if (disposing)
            {
                _frame = null;

                _qrScannerBusyOverlay?.Dispose();
                _qrScannerBusyOverlay = null;

                _scanner?.Dispose();
                _scanner = null;

                // Removes the handler added when permission was missing at view creation; removing
                // a handler that was never added does nothing.
                ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Event Handlers

        #endregion

        #region Methods

        private void SetupView()
        {
            // Set custom title logo for this fragment
            SetNavigationToolbarIcon(AppConfigManager.RemoteConfig.GetRemoteAssetUrl("homeheaderimage.png"));

            var title = FindViewById<TextView>(Resource.Id.Title);
            title.Text = LocalizationResources.LoyaltyCardScannerTitle;
            title.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            title.TextSize = (float)AppFontSizes.XXXL;
            title.SetCustomTypeFace(TypefaceStyle.Bold);
        }

        private void SetBindings()
        {
            var bindingSet = this.CreateBindingSet<ScannerPage, ScannerViewModel>();
            // The overlay is shown while the view model reports a QR code submission in progress,
            // covering the preview beneath it.
            bindingSet.Bind(_qrScannerBusyOverlay)
                      .For(view => view.BindVisible())
                      .To(vm => vm.IsSubmittingQRCode);

            bindingSet.Apply();

        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!e.PropertyName.Equals(nameof(ViewModel.IsCameraPermissionGranted)))
                return;

            // Only a change to granted builds the scanner.
            if (ViewModel.IsCameraPermissionGranted)
            {
                RegisterScanner();
            }
        }

        private void RegisterScanner()
        {
            // We don't want to impact the performance of the view creating, so we execute this on the main thread, but not while
            // we are in the create method
            InvocationManager.InvokeOnMainThreadAsync(() => {

                var flatLayoutParams = CreateFrameChildLayoutParams();
                // Built with null options; the scanning options are passed later in StartScanning.
                _scanner = new ZXingSurfaceView(Context, (MobileBarcodeScanningOptions)null);
                try
                {
                    // If adding a view throws, the error is tracked and logged and the view model
                    // is never handed this scanner.
                    _frame.AddView(_scanner, flatLayoutParams);
                    _frame.AddView(_qrScannerBusyOverlay, flatLayoutParams);

                    // Register the scanner with the view model
                    ViewModel.RegisterQRScanner(this);
                }
                catch (Exception ex)
                {
                    _trackEventManager.TrackHandledExceptionEvent(ex);
                    _logger.Debug($"Create Surface View Failed: {ex.Message}");
                }
            });
        }

        private FrameLayout.LayoutParams CreateFrameChildLayoutParams() => new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

        private void ScannerCallback_Handler(ZXing.Result result)
        {
            // Null results and empty texts are dropped with no sound and no event.
            if (string.IsNullOrEmpty(result?.Text))
                return;

            // Copyable manager won't work for some reason, just whack this here
            try
            {
                using ToneGenerator toneGen = new ToneGenerator(Stream.Music, 100);
                // Plays a 150 ms pip on the music stream at volume 100. The generator is disposed
                // when the try block ends, and a failure is only logged, so the event still fires.
                toneGen.StartTone(Tone.CdmaPip, 150);
            }
            catch (Exception ex)
            {
                _logger.Debug($"Unable to play pip sound: {ex.Message}");
            }
            QRCodeFound?.Invoke(this, new QRScannerEventArgs(result.Text));
        }

        private CameraResolution CameraResolutionSelector(List<CameraResolution> resolutions)
        {
            CameraResolution result = null;

            // The first resolution in list order with a width of 640 to 1000 and a height of 360
            // to 1000 wins. For example, 1280x720 is skipped and 800x480 is picked.
            foreach (var res in resolutions)
            {
                // Receipts are long and printed as portrait style.
                // This loop ensures that we choose the correct resolution for the preview window to allow for scanning
                if (res.Width >= 640 &&
                    res.Width <= 1000 &&
                    res.Height >= 360 &&
                    res.Height <= 1000)
                {
                    result = new CameraResolution
                    {
                        Width = res.Width,
                        Height = res.Height
                    };
                    break;
                }
            }

            // With no match, the frame keeps its layout size and scale, but its parent is still
            // made visible after the delay.
            if(result is not null)
            {
                // Width and height are swapped for a portrait frame, then both axes are scaled by
                // two. For 800x480 the frame becomes 480 wide and 800 tall, drawn at double size.
                var p = _frame.LayoutParameters;
                p.Width = result.Height;
                p.Height = result.Width;
                _frame.LayoutParameters = p;
                _frame.ScaleX = 2;
                _frame.ScaleY = 2;
            }


            // Do this with a slight delay so the surface view window has a chance to capture it's resolution for our scanner to capture
            // Thread can sleep won't work, coz it somehow finds the minuscule sleep even necessary and blows up !!!
            new Handler().PostDelayed(() => {
                ((ViewGroup)_frame.Parent).Visibility = ViewStates.Visible;
            }, 500);

            return result;
        }

        #endregion

        #region IQRScanner Implementation

        public void StartScanning()
        {
            // Only the first call configures and starts the camera. Later calls, for example after
            // StopScanning paused it, resume analysis on the same session.
            if (_isScannerStarted)
                _scanner?.ResumeAnalysis();
            else
            {
                _isScannerStarted = true;

                // Uses TryHarder with QR_CODE as the only format. The default 3 second delay
                // becomes 3000 ms between continuous scans.
                var options = new MobileBarcodeScanningOptions
                {
                    TryHarder = true,
                    PossibleFormats = new List<BarcodeFormat>()
                    {
                        BarcodeFormat.QR_CODE
                    },
                    DelayBetweenContinuousScans = (int)DelayBetweenContinuousScans.TotalMilliseconds,
                    CameraResolutionSelector = CameraResolutionSelector
                };

                _scanner?.StartScanning(ScannerCallback_Handler, options);
            }
        }

        /// <summary>
        /// Pauses analysis only; the camera itself is stopped in OnStop.
        /// </summary>
        public void StopScanning() => _scanner?.PauseAnalysis();

        #endregion
    }
}
