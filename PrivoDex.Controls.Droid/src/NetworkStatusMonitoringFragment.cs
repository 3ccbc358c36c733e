using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Network;
using MvvmCross.Platforms.Android.Views.Fragments;
using Xamarin.Essentials;

namespace PrivoDex.Controls.Droid.Controls
{
    /// <summary>
    /// Fragment whose view is a network status bar above a content frame. The bar tells the user
    /// that the connection is slow or gone and is hidden while it is fast; CurrentNetworkStatus is
    /// meant to be bound to the view model's status.
    /// </summary>
    public abstract class NetworkStatusMonitoringFragment : MvxFragment
    {
        NetworkStatus _currentNetworkStatus = NetworkStatus.Fast;
        TextView _networkStatusBar;

        protected NetworkStatusMonitoringFragment()
        {
        }

        protected NetworkStatusMonitoringFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        #region VIEW LIFECYCLE

        /// <summary>
        /// Returns a vertical layout holding the status bar and, below it, ContentFrameLayout,
        /// which takes the rest of the height.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var context = inflater?.Context ?? Context;
            var rootLayout = new LinearLayout(context)
            {
                Orientation = Orientation.Vertical,
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };

            var padding = (int)context.ConvertDpToPx(4);
            _networkStatusBar = new TextView(context)
            {
                Tag = "_NetworkStatusBar",
                Gravity = GravityFlags.Center
            };
            _networkStatusBar.SetPadding(padding, padding, padding, padding);

            ContentFrameLayout = new FrameLayout(context)
            {
                Id = View.GenerateViewId(),
                Tag = "_ContentFrameLayout"
            };

            rootLayout.AddView(_networkStatusBar, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            rootLayout.AddView(ContentFrameLayout, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

            UpdateNetworkStatusBar();

            return rootLayout;
        }

        #endregion VIEW LIFECYCLE

        #region PROPERTIES

        /// <summary>
        /// Starts as Fast, so the bar stays hidden until a slower status is set.
        /// </summary>
        public NetworkStatus CurrentNetworkStatus
        {
            get
            {
                return _currentNetworkStatus;
            }

            set
            {
                if (_currentNetworkStatus == value)
                {
                    return;
                }

                _currentNetworkStatus = value;
                UpdateNetworkStatusBar();
            }
        }

        /// <summary>
        /// The frame subclasses put their content in; null until the view is created.
        /// </summary>
        protected FrameLayout ContentFrameLayout { get; private set; }

        #endregion PROPERTIES

        /// <summary>
        /// Offline shows the warning colours, Slow the gray ones; any other status hides the bar.
        /// </summary>
        void UpdateNetworkStatusBar()
        {
            if (_networkStatusBar == null)
            {
                return;
            }

            if (CurrentNetworkStatus != NetworkStatus.Offline && CurrentNetworkStatus != NetworkStatus.Slow)
            {
                _networkStatusBar.Visibility = ViewStates.Gone;
                return;
            }

            var isOffline = CurrentNetworkStatus == NetworkStatus.Offline;
            _networkStatusBar.Text = isOffline ? LocalizationResources.NetworkStatusOfflineTitleText : LocalizationResources.NetworkStatusSlowTitleText;

            var colors = MvvmCross.Mvx.IoCProvider.Resolve<IAppConfigManager>().RemoteConfig?.Colors;
            if (colors != null)
            {
                _networkStatusBar.SetBackgroundColor((isOffline ? colors.AppWarnColor : colors.AppGrayColor).ToPlatformColor());
                _networkStatusBar.SetTextColor((isOffline ? colors.AppWarnContrastColor : colors.AppGrayContrastColor).ToPlatformColor());
            }

            _networkStatusBar.Visibility = ViewStates.Visible;
        }
    }
}
