/*
 * Builds the analytics report tab: a unique-users headline, charts for recent active users and
 * registered users, and their caption labels. All the work happens in SetupView, which
 * OnViewCreated calls. SetupView looks up each view by resource id, applies sizes, colours and
 * typefaces from the app theme, and fills in the localized texts. The charts are read from the
 * view model at that moment and assigned directly, with no bindings. The views therefore show
 * whatever chart objects the view model holds when the view is created.
 */
namespace PrivoDex.Droid.Views
{
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using AndroidX.AppCompat.Widget;
    using PrivoDex.Controls.Droid.Controls;
    using PrivoDex.Controls.Droid.Extensions;
    using PrivoDex.Controls.Droid.Framework.Attributes;
    using PrivoDex.Core.ApiLib;
    using PrivoDex.Core.ApiLib.Localization;
    using PrivoDex.Core.ViewModels;
    using Microcharts.Droid;
    using Xamarin.Essentials;

    /// <summary>
    /// Analytics Report Page view.
    /// </summary>
    [Register("AnalyticsReportPage")]
    [ViewPagerFragmentPresentation(
        false,
        null,
        "ViewPager",
        null,
        true,
        typeof(TabNavigationPage),
        false,
        null)]
    public class AnalyticsReportPage : ContentFragment<AnalyticsReportViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnalyticsReportPage"/> class.
        /// </summary>
        public AnalyticsReportPage() : base(Resource.Layout.AnalyticsReportPage) { }

        /// <summary>
        /// Called after view created.
        /// </summary>
        /// <param name="view">View.</param>
        /// <param name="savedInstanceState">Saved instance state.</param>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Styling runs on every view creation, so a recreated view gets the same setup again.
            SetupView();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalyticsReportPage"/> class.
        /// </summary>
        /// <param name="javaReference">Java native reference.</param>
        /// <param name="transfer">Java handle ownership.</param>
        protected AnalyticsReportPage(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        private void SetupView()
        {
            var uniqueUsersTitleLabel = FindViewById<AppCompatTextView>(Resource.Id.UniqueUsersTitleLabel);
            // The headline uses a fixed size of 52 instead of one of the AppFontSizes steps used
            // by the other labels. It is made bold before its style is passed to
            // SetCustomTypeFace, so the custom face receives the bold style.
            uniqueUsersTitleLabel.TextSize = 52;
            uniqueUsersTitleLabel.SetTypeface(uniqueUsersTitleLabel.Typeface, Android.Graphics.TypefaceStyle.Bold);
            uniqueUsersTitleLabel.SetCustomTypeFace(uniqueUsersTitleLabel.Typeface.Style);

            var uniqueUsersSubtitleLabel = FindViewById<AppCompatTextView>(Resource.Id.UniqueUsersSubtitleLabel);
            uniqueUsersSubtitleLabel.Text = LocalizationResources.UniqueUsersReportSubtitle;
            uniqueUsersSubtitleLabel.TextSize = AppFontSizes.M;
            // The subtitle takes the headline's typeface, which is bold after the step above, and
            // the headline's style is also passed to SetCustomTypeFace. Both labels therefore end
            // up with the same bold face.
            uniqueUsersSubtitleLabel.SetTypeface(uniqueUsersTitleLabel.Typeface, Android.Graphics.TypefaceStyle.Bold);
            uniqueUsersSubtitleLabel.SetTextColor(AppColorTheme.AppCaptionContrastColor.ToPlatformColor());
            uniqueUsersSubtitleLabel.SetCustomTypeFace(uniqueUsersTitleLabel.Typeface.Style);

            var recentActiveUsersChartView = FindViewById<ChartView>(Resource.Id.RecentActiveUsersChartView);
            // Assigned once: if the view model later replaces RecentActiveUsersChart with a new
            // object, this view keeps the old one, because nothing is bound.
            recentActiveUsersChartView.Chart = ViewModel.RecentActiveUsersChart;

            // The maximum timescale label is only styled here and gets no text in this method. The
            // minimum label below, by contrast, receives a localized text.
            var recentActiveUsersGraphMaxTimescaleLabel = FindViewById<AppCompatTextView>(Resource.Id.RecentActiveUsersGraphMaxTimescaleLabel);
            recentActiveUsersGraphMaxTimescaleLabel.TextSize = AppFontSizes.S;
            recentActiveUsersGraphMaxTimescaleLabel.SetTextColor(AppColorTheme.AppCaptionContrastColor.ToPlatformColor());
            recentActiveUsersGraphMaxTimescaleLabel.SetCustomTypeFace(recentActiveUsersGraphMaxTimescaleLabel.Typeface.Style);

            var recentActiveUsersGraphMinTimescaleLabel = FindViewById<AppCompatTextView>(Resource.Id.RecentActiveUsersGraphMinTimescaleLabel);
            recentActiveUsersGraphMinTimescaleLabel.Text = LocalizationResources.RecentActiveUsersGraphMinTimescaleLabel;
            recentActiveUsersGraphMinTimescaleLabel.TextSize = AppFontSizes.S;
            recentActiveUsersGraphMinTimescaleLabel.SetTextColor(AppColorTheme.AppCaptionContrastColor.ToPlatformColor());
            recentActiveUsersGraphMinTimescaleLabel.SetCustomTypeFace(recentActiveUsersGraphMinTimescaleLabel.Typeface.Style);

            // Like the registered-users subtitle further down, this label is sized and coloured
            // here, but its text is not set in this file.
            var recentActiveUsersSubtitleLabel = FindViewById<AppCompatTextView>(Resource.Id.RecentActiveUsersSubtitleLabel);
            recentActiveUsersSubtitleLabel.TextSize = AppFontSizes.M;
            recentActiveUsersSubtitleLabel.SetTextColor(AppColorTheme.AppCaptionContrastColor.ToPlatformColor());
            recentActiveUsersSubtitleLabel.SetCustomTypeFace(recentActiveUsersSubtitleLabel.Typeface.Style);

            var registeredUsersChartView = FindViewById<ChartView>(Resource.Id.RegisteredUsersChartView);
            // Same one-time assignment as the first chart, this time taken from
            // RegisteredUsersChart.
            registeredUsersChartView.Chart = ViewModel.RegisteredUsersChart;

            var registeredUsersSubtitleLabel = FindViewById<AppCompatTextView>(Resource.Id.RegisteredUsersSubtitleLabel);
            registeredUsersSubtitleLabel.TextSize = AppFontSizes.M;
            registeredUsersSubtitleLabel.SetTextColor(AppColorTheme.AppCaptionContrastColor.ToPlatformColor());
            registeredUsersSubtitleLabel.SetCustomTypeFace(registeredUsersSubtitleLabel.Typeface.Style);
        }
    }   
}
