/*
 * Base fragment for list screens that inflates the ListViewFragment layout. Once the view is
 * created, it looks up the refresh control, list and empty-list label, then calls SetupView.
 * SetupView hides and blanks the label and wires the list's appearance events to virtual handlers
 * that do nothing unless overridden. Dispose detaches those handlers and disposes the three views,
 * once only.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Core.ApiLib;
using MvvmCross.DroidX;
using Xamarin.Essentials;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace PrivoDex.Droid.Controls;

public abstract class ListViewFragment : ContentFragment
{
    private bool _disposed;

    public ListViewFragment()
        : base(Resource.Layout.ListViewFragment)
    {
    }

    protected ListViewFragment(nint javaReference, JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    public TextView EmptyListLabel { get; private set; }

    public ListView ListView { get; private set; }

    public MvxSwipeRefreshLayout RefreshControl { get; private set; }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        RefreshControl = View.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.RefreshControl);
        ListView = View.FindViewById<ListView>(Resource.Id.ListView);
        EmptyListLabel = View.FindViewById<TextView>(Resource.Id.EmptyListLabel);

        // Runs after the lookups so overrides can use the three properties; each is null if its id
        // is missing from the layout.
        SetupView();
    }

    protected virtual void SetupView()
    {
        // TextSize takes a float in scaled pixels, hence the cast.
        EmptyListLabel.TextSize = (float)AppFontSizes.XL;
        EmptyListLabel.SetTextColor(AppConfigManager.RemoteConfig.Colors.AppGrayColor.ToPlatformColor());
        EmptyListLabel.Visibility = ViewStates.Gone;
        EmptyListLabel.Text = null;
        ListView.ItemAppearing += OnItemAppearing;
        ListView.HeaderAppearing += OnHeaderAppearing;
        ListView.ItemDisappearing += OnItemDisappearing;
        ListView.HeaderDisappearing += OnHeaderDisappearing;
    }

    protected virtual void OnHeaderDisappearing(object sender, object e)
    {
    }

    protected virtual void OnItemDisappearing(object sender, object e)
    {
    }

    protected virtual void OnHeaderAppearing(object sender, object e)
    {
    }

    protected virtual void OnItemAppearing(object sender, object e)
    {
    }

    protected override void Dispose(bool disposing)
    {
        // Guards against a second Dispose, which would otherwise unsubscribe from and dispose
        // already released views.
        if (_disposed)
        {
            return;
        }

        _disposed = true;

        if (disposing)
        {
            if (ListView != null)
            {
                // Handlers are removed before the list is disposed, so the list no longer holds
                // references back to this fragment.
                ListView.ItemAppearing -= OnItemAppearing;
                ListView.HeaderAppearing -= OnHeaderAppearing;
                ListView.ItemDisappearing -= OnItemDisappearing;
                ListView.HeaderDisappearing -= OnHeaderDisappearing;
                ListView.Dispose();
                ListView = null;
            }

            EmptyListLabel?.Dispose();
            EmptyListLabel = null;

            RefreshControl?.Dispose();
            RefreshControl = null;
        }

        base.Dispose(disposing);
    }
}
