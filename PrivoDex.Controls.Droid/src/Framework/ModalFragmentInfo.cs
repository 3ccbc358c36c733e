using System;
using MvvmCross.ViewModels;

namespace PrivoDex.Controls.Droid.Framework
{
    /// <summary>
    /// What a modal navigation fragment shows as its root screen: the fragment type and the
    /// request for its view model.
    /// </summary>
    public class ModalFragmentInfo
    {
        public ModalFragmentInfo(Type fragmentType, MvxViewModelRequest request)
        {
            FragmentType = fragmentType;
            Request = request;
        }

        public Type FragmentType { get; }

        public MvxViewModelRequest Request { get; }
    }
}
