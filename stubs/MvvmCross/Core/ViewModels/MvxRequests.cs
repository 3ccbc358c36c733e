// Stand-in for MvvmCross.ViewModels navigation data: IMvxBundle/MvxBundle, MvxPresentationHint,
// MvxClosePresentationHint, MvxViewModelRequest and MvxViewModelInstanceRequest.
using System;
using System.Collections.Generic;

namespace MvvmCross.ViewModels
{
    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
    }

    public class MvxBundle : IMvxBundle
    {
        public MvxBundle() : this(new Dictionary<string, string>()) { }

        public MvxBundle(IDictionary<string, string> data)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; }
    }

    public abstract class MvxPresentationHint
    {
        protected MvxPresentationHint() : this(new MvxBundle()) { }

        protected MvxPresentationHint(MvxBundle body)
        {
            Body = body ?? new MvxBundle();
        }

        public MvxBundle Body { get; private set; }
    }

    public class MvxClosePresentationHint : MvxPresentationHint
    {
        /// <summary>
        /// This stub gives ViewModelToClose no setter and no constructor, so it is always null,
        /// unlike MvvmCross, whose constructor takes the view model to close.
        /// </summary>
        public IMvxViewModel ViewModelToClose { get; }
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest() { }

        public MvxViewModelRequest(Type viewModelType) { ViewModelType = viewModelType; }

        public Type ViewModelType { get; set; }

        public IDictionary<string, string> PresentationValues { get; set; } = new Dictionary<string, string>();
    }

    public class MvxViewModelInstanceRequest : MvxViewModelRequest
    {
        public MvxViewModelInstanceRequest(Type viewModelType) : base(viewModelType) { }

        public MvxViewModelInstanceRequest(IMvxViewModel viewModelInstance) : base(viewModelInstance.GetType())
        {
            ViewModelInstance = viewModelInstance;
        }

        public IMvxViewModel ViewModelInstance { get; set; }
    }
}
