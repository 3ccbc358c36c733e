/*
 * Sets up the admin screen for a channel's settings as an Android fragment bound to
 * AdminChannelSettingsViewModel. The presenter first asks PresentationAttribute how to show it,
 * and the answer depends on the view model's IsEntryView flag. Once the view exists, OnViewCreated
 * styles every control, binds the dismiss and back-button commands, and then deals with the
 * preloader overlay. If the settings are already loaded, the overlay fades out at once. Otherwise
 * the page waits for the view model's ChannelSettingsLoaded event, and that subscription is
 * removed either in the handler or in Dispose.
 */
using System;
using System.Linq.Expressions;
using Android.Animation;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using FFImageLoading.Cross;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using PrivoDex.Droid.Extensions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views
{
    /// <summary>
    /// Admin channel settings page
    /// </summary>
    [Register(nameof(AdminChannelSettingsPage))]
    public class AdminChannelSettingsPage : PageSheetContentFragment<AdminChannelSettingsViewModel>, IMvxOverridePresentationAttribute
    {
        /// <summary>
        /// Makes Dispose idempotent, so the event detach and base.Dispose run only on the first
        /// call.
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// Passes the layout resource to the base fragment, which inflates it for this page.
        /// </summary>
        public AdminChannelSettingsPage() : base(Resource.Layout.AdminChannelSettingsPage)
        {
        }

        /// <summary>
        /// Constructor the Xamarin.Android runtime calls when it wraps an existing Java instance;
        /// it does no setup of its own.
        /// </summary>
        protected AdminChannelSettingsPage(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Picks the presentation from the view model attached to the request. With IsEntryView
        /// true, the page opens as its own page sheet. With false, it is pushed as a fragment
        /// inside the AdminCreateChannelPage host, and AddToBackStack lets back navigation return
        /// to the previous fragment.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            AdminChannelSettingsViewModel viewModel = request.GetViewModel<AdminChannelSettingsViewModel>();

            if (viewModel.IsEntryView)
            {
                return new PageSheetFragmentPresentationAttribute()
                {
                    Behaviour = PageSheetBehaviour.PageSheet
                };
            }
            
            return new MvxFragmentPresentationAttribute() 
            {
                FragmentHostViewType = typeof(AdminCreateChannelPage),
                AddToBackStack = true
            };
        }

        /// <summary>
        /// base.OnViewCreated must run first so FindViewById can reach the inflated views.
        /// SetupView runs before SetBindings, and the preloader is dealt with last.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();

            // If the settings loaded before the view was created, the event has already fired and
            // would never reach this page, so the overlay is hidden directly.
            if (ViewModel.IsChannelSettingsLoaded)
            {
                HidePreloaderView();
            }
            else
            {
                // This subscription is undone in ViewModel_ChannelSettingsLoaded when the event
                // fires, or in Dispose if the page goes away first.
                ViewModel.ChannelSettingsLoaded += ViewModel_ChannelSettingsLoaded;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            // The handler is detached only on the managed disposal path, and only while a view
            // model is still attached, so a late event cannot reach a disposed page.
            if (disposing && ViewModel != null)
            {
                ViewModel.ChannelSettingsLoaded -= ViewModel_ChannelSettingsLoaded;
            }

            base.Dispose(disposing);
        }

        #region Private methods

        /// <summary>
        /// Hides the parent's navigation toolbar when the page is hosted in an INavigationFragment,
        /// because this page supplies its own back button. It then applies localized text, theme
        /// font sizes, colors and custom typefaces to each control, finding each one by resource
        /// id.
        /// </summary>
        private void SetupView()
        {
            if (ParentFragment is INavigationFragment navigationFragment)
            {
                navigationFragment.NavigationToolbarHidden = true;
            }

            // The back button reads as "Done" because SetBindings wires it to DoneCommand, not to
            // plain back navigation.
            BackButton.Text = LocalizationResources.DoneButtonTitle;

            MvxCachedImageView channelIconImageView = FindViewById<MvxCachedImageView>(Resource.Id.ChannelIconImageView);
            // Caps the decoded channel icon at 120 dp in each dimension, converted to pixels
            // through the context.
            channelIconImageView.DownsampleWidth = Context.ConvertDpToPx(120);
            channelIconImageView.DownsampleHeight = Context.ConvertDpToPx(120);

            EditText channelNameEditText = FindViewById<EditText>(Resource.Id.ChannelNameEditText);
            channelNameEditText.Hint = LocalizationResources.CreateChannelNameInputPlaceholder;
            channelNameEditText.TextSize = AppFontSizes.M;
            channelNameEditText.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            // Bold must be applied before SetCustomTypeFace, because the style passed on the next
            // line is read back from the typeface set here.
            channelNameEditText.SetTypeface(channelNameEditText.Typeface, TypefaceStyle.Bold);
            channelNameEditText.SetCustomTypeFace(channelNameEditText.Typeface.Style);

            TextView channelHyperlinkUrlLabel = FindViewById<TextView>(Resource.Id.ChannelHyperlinkUrlLabel);
            channelHyperlinkUrlLabel.Text = LocalizationResources.CreateChannelHyperlinkInputLabel;
            channelHyperlinkUrlLabel.TextSize = AppFontSizes.S;
            channelHyperlinkUrlLabel.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            channelHyperlinkUrlLabel.SetCustomTypeFace(channelHyperlinkUrlLabel.Typeface.Style);

            // The hyperlink field uses fixed sky-blue colors for its hint and text instead of
            // theme colors. It also takes its typeface style from the name field, so it depends on
            // the bold set above having run first.
            EditText channelHyperlinkUrlEditText = FindViewById<EditText>(Resource.Id.ChannelHyperlinkUrlEditText);
            channelHyperlinkUrlEditText.Hint = LocalizationResources.CreateChannelHyperlinkInputPlaceholder;
            channelHyperlinkUrlEditText.SetHintTextColor(Color.LightSkyBlue);
            channelHyperlinkUrlEditText.TextSize = AppFontSizes.M;
            channelHyperlinkUrlEditText.SetTextColor(Color.DeepSkyBlue);
            channelHyperlinkUrlEditText.SetCustomTypeFace(channelNameEditText.Typeface.Style);

            TextView accessSectionTitleLabel = FindViewById<TextView>(Resource.Id.ChannelAccessSectionTitleTextView);
            accessSectionTitleLabel.Text = LocalizationResources.ChannelAccessSectionTitle;
            accessSectionTitleLabel.TextSize = AppFontSizes.M;
            accessSectionTitleLabel.SetTextColor(AppColorTheme.AppGrayColor.ToPlatformColor());
            accessSectionTitleLabel.SetCustomTypeFace(accessSectionTitleLabel.Typeface.Style);

            // The three access switches get identical styling, each tinted with the theme's
            // secondary and gray colors.
            SwitchCompat publicAccessSwitch = FindViewById<SwitchCompat>(Resource.Id.PublicAccessSwitch);
            publicAccessSwitch.Text = LocalizationResources.ChannelPublicAccessToggleTitle;
            publicAccessSwitch.TextSize = AppFontSizes.M;
            publicAccessSwitch.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            publicAccessSwitch.SetCustomTypeFace(publicAccessSwitch.Typeface.Style);
            publicAccessSwitch.SetTint(AppColorTheme.AppSecondaryColor.ToPlatformColor(), AppColorTheme.AppGrayColor.ToPlatformColor());

            SwitchCompat secureAccessSwitch = FindViewById<SwitchCompat>(Resource.Id.SecureAccessSwitch);
            secureAccessSwitch.Text = LocalizationResources.ChannelSecureAccessToggleTitle;
            secureAccessSwitch.TextSize = AppFontSizes.M;
            secureAccessSwitch.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            secureAccessSwitch.SetCustomTypeFace(secureAccessSwitch.Typeface.Style);
            secureAccessSwitch.SetTint(AppColorTheme.AppSecondaryColor.ToPlatformColor(), AppColorTheme.AppGrayColor.ToPlatformColor());

            SwitchCompat privateAccessSwitch = FindViewById<SwitchCompat>(Resource.Id.PrivateAccessSwitch);
            privateAccessSwitch.Text = LocalizationResources.ChannelPrivateAccessToggleTitle;
            privateAccessSwitch.TextSize = AppFontSizes.M;
            privateAccessSwitch.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            privateAccessSwitch.SetCustomTypeFace(privateAccessSwitch.Typeface.Style);
            privateAccessSwitch.SetTint(AppColorTheme.AppSecondaryColor.ToPlatformColor(), AppColorTheme.AppGrayColor.ToPlatformColor());

            TextView participantsSectionTitleLabel = FindViewById<TextView>(Resource.Id.ChannelParticipantsSectionTitleTextView);
            participantsSectionTitleLabel.Text = LocalizationResources.ChannelParticipantsSectionTitle;
            participantsSectionTitleLabel.TextSize = AppFontSizes.M;
            participantsSectionTitleLabel.SetTextColor(AppColorTheme.AppGrayColor.ToPlatformColor());
            participantsSectionTitleLabel.SetCustomTypeFace(participantsSectionTitleLabel.Typeface.Style);

            Button selectParticipantsButton = FindViewById<Button>(Resource.Id.SelectParticipantsButton);
            selectParticipantsButton.Text = LocalizationResources.SelectParticipantsButtonTitle;
            selectParticipantsButton.TextSize = AppFontSizes.M;
            // The same color-state recipe drives both the compound-drawable tint and the text
            // color, so the button's icon and label change together when it is disabled or
            // pressed.
            selectParticipantsButton.CompoundDrawableTintList = CreateSelectParticipantsColorStateList(Color.DarkGray);
            selectParticipantsButton.SetTextColor(CreateSelectParticipantsColorStateList(Color.DarkGray));
            selectParticipantsButton.SetCustomTypeFace(selectParticipantsButton.Typeface.Style);

            TextView publisherSwitchLabel = FindViewById<TextView>(Resource.Id.PublisherSwitchLabel);
            publisherSwitchLabel.Text = LocalizationResources.AdminChannelPublisherLabel;
            publisherSwitchLabel.TextSize = AppFontSizes.S;
            publisherSwitchLabel.SetTextColor(AppColorTheme.AppGrayColor.ToPlatformColor());
            publisherSwitchLabel.SetCustomTypeFace(publicAccessSwitch.Typeface.Style);

            // The separator drawable is tinted gray with a SrcAtop color filter before the
            // participants list uses it.
            Drawable separatorDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.ListViewSeparator);
            separatorDrawable.SetColorFilterSrcAtop(AppColorTheme.AppGrayColor.ToPlatformColor());

            PrivoDex.Droid.Controls.ListView listView = FindViewById<PrivoDex.Droid.Controls.ListView>(Resource.Id.ParticipantsListView);
            // Associates AdminChannelPermission items with the AdminChannelPublisherViewCell
            // layout for the participants list.
            listView.RegisterViewCellTemplate(Resource.Layout.AdminChannelPublisherViewCell, typeof(AdminChannelPermission));
            listView.SetSeparator(separatorDrawable);

            Button deleteButton = FindViewById<Button>(Resource.Id.DeleteButton);
            deleteButton.Text = LocalizationResources.AdminChannelDeleteButtonTitle;
            deleteButton.TextSize = AppFontSizes.M;
            deleteButton.SetTextColor(AppColorTheme.AppWarnColor.ToPlatformColor());
            deleteButton.SetCustomTypeFace(deleteButton.Typeface.Style);
        }

        /// <summary>
        /// Binds the page's DismissCommand to the view model's DismissViewCommand and its
        /// BackButtonCommand to DoneCommand.
        /// </summary>
        private void SetBindings()
        {
            MvxFluentBindingDescriptionSet<IMvxFragmentView<AdminChannelSettingsViewModel>, AdminChannelSettingsViewModel> bindingSet = CreateBindingSet();

            bindingSet
               .Bind(this)
               .For(page => page.DismissCommand)
               .To(vm => vm.DismissViewCommand);

            bindingSet
                .Bind(this)
                .For(page => page.BackButtonCommand)
                .To(vm => vm.DoneCommand);

            // Until Apply is called, the bindings described above are only descriptions and
            // nothing is connected.
            bindingSet.Apply();
        }

        /// <summary>
        /// Builds a ColorStateList in which Android takes the first state row that matches.
        /// Disabled is checked first, then pressed, and the empty row last acts as the fallback.
        /// Disabled and pressed both get the color with its alpha multiplied by 0.8, so for opaque
        /// DarkGray the alpha 255 becomes 204. The default row keeps the color unchanged.
        /// </summary>
        private static Android.Content.Res.ColorStateList CreateSelectParticipantsColorStateList(Color color)
        {
            int[][] colorStateList = new int[][]
            {
                new int[] { -Android.Resource.Attribute.StateEnabled },  // disabled
                new int[] { Android.Resource.Attribute.StatePressed }, // pressed
                new int[] { },   // default
            };

            int[] colors = new int[]
            {
                color.ToSystemColor().MultiplyAlpha(0.8f).ToPlatformColor().ToArgb(),   // disabled
                color.ToSystemColor().MultiplyAlpha(0.8f).ToPlatformColor().ToArgb(),   // pressed
                color.ToArgb()   // default
            };

            return new Android.Content.Res.ColorStateList(colorStateList, colors);
        }

        /// <summary>
        /// Unsubscribes before doing anything else, so each subscription hides the preloader only
        /// once.
        /// </summary>
        private void ViewModel_ChannelSettingsLoaded(object sender, EventArgs e)
        {
            // Stop listen for the event
            ViewModel.ChannelSettingsLoaded -= ViewModel_ChannelSettingsLoaded;

            HidePreloaderView();
        }

        /// <summary>
        /// Fades the OverlayView to fully transparent over 300 ms. When the animation ends, the
        /// listener removes the overlay from its parent so the invisible view no longer stays in
        /// the hierarchy.
        /// </summary>
        private void HidePreloaderView()
        {
            View preloaderView = FindViewById<View>(Resource.Id.OverlayView);

            preloaderView.Animate().Alpha(0).SetDuration(300).SetListener(new AnimatorListener(() =>
            {
                preloaderView.RemoveFromParent(); // Remove preloader from view hieararchy
            }));
        }

        #endregion
    }
}
