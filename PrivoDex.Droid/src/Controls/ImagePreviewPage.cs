/*
 * Shows a full-screen, zoomable preview of the image whose address the view model holds in
 * ImagePath. OnCreate sets the layout, and when the window is attached StartPreview downloads the
 * image through FFImageLoading into an ImageView that is never shown, decoding it with a 1000 by
 * 1000 downsample target. It then takes that view's bitmap, hands it to the
 * SubsamplingScaleImageView from the layout and removes the progress bar. On any failure the
 * progress bar is removed and a localized error alert is shown instead.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using FFImageLoading;
using MvvmCross;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using Com.Davemorrissey.Labs.Subscaleview;
using PrivoDex.Droid.Extensions;
using PrivoDex.Droid.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;

namespace PrivoDex.Droid.Controls
{
    [MvxActivityPresentation]
    [Activity(Label = "PrivoDex",
        Icon = "@mipmap/icon",
        Theme = "@style/MainAppTheme.FullScreen",
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class ImagePreviewPage : MvxActivity<ImagePreviewViewModel>
    {
        /// <summary>
        /// Width and height passed to DownSample when the image is decoded.
        /// </summary>
        private const int DownsampleSize = 1000;

        public ImagePreviewPage()
        {
        }

        /// <summary>
        /// Constructor the Xamarin.Android runtime uses when it wraps an existing Java instance of
        /// this activity.
        /// </summary>
        protected ImagePreviewPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // Runs without being awaited; StartPreview handles its own exceptions. The load starts
            // once the window exists, after OnCreate has set the layout the FindViewById calls
            // depend on.
            StartPreview();
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ImagePreviewPage);
        }

        private async Task StartPreview()
        {
            try
            {
                // Serves only as a load target that receives the decoded drawable; it is never
                // added to the layout.
                var container = new ImageView(this);
                await ImageService.Instance.LoadUrl(ViewModel.ImagePath).DownSample(DownsampleSize, DownsampleSize).IntoAsync(container);

                // The drawable is expected to be a BitmapDrawable. If it is not, the as cast gives
                // null, reading Bitmap throws, and the catch block below reports the failure.
                var bitmap = (container.Drawable as Android.Graphics.Drawables.BitmapDrawable).Bitmap;

                FindViewById<SubsamplingScaleImageView>(Resource.Id.ImageView).SetImage(ImageSource.InvokeBitmap(bitmap));
                FindViewById<ProgressBar>(Resource.Id.ProgressBar).RemoveFromParent(false);
            }
            catch (Exception)
            {
                // Null-conditional, so a missing progress bar cannot throw inside the handler and
                // keep the alert from appearing.
                FindViewById<ProgressBar>(Resource.Id.ProgressBar)?.RemoveFromParent(false);
                // The dialog service is resolved from the MvvmCross container only when an error
                // occurs, and the alert is awaited.
                await Mvx.IoCProvider.Resolve<IPlatformServices>().DialogProvider.DisplayAlert(
                    LocalizationResources.DialogErrorTitle,
                    LocalizationResources.UnableCompleteRequestMessage,
                    LocalizationResources.DialogCancelButtonText);
            }
        }
    }
}
