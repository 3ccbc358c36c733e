using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using PrivoDex.Controls.Droid.Framework.Attributes;

namespace PrivoDex.Droid.Controls
{
    /// <summary>
    /// Page-sheet host: a navigation modal whose Behaviour decides whether back or an outside tap
    /// may close it, and whether the navigation toolbar is shown above the content.
    /// </summary>
    [Register("privodex.droid.controls.NavigationPageSheetFragment")]
    public class NavigationPageSheetFragment : NavigationModalFragment
    {
        public NavigationPageSheetFragment()
        {
        }

        protected NavigationPageSheetFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public PageSheetBehaviour Behaviour { get; set; }

        /// <summary>
        /// NonDismissible and Modal sheets close only through their content (a back press still
        /// reaches the content first).
        /// </summary>
        public bool IsDismissible => Behaviour != PageSheetBehaviour.NonDismissible && Behaviour != PageSheetBehaviour.Modal;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Cancelable = IsDismissible;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            if (Behaviour == PageSheetBehaviour.FullscreenContentOnly)
            {
                NavigationToolbarHidden = true;
            }
        }
    }
}
