// Stand-in for MvvmCross.Presenters: IMvxViewPresenter, IMvxOverridePresentationAttribute, the
// presentation attribute base (MvvmCross.Presenters.Attributes) and platform-neutral presenter
// bases (hint handlers; attribute lookup and per-attribute show/close actions).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Presenters.Attributes
{
    public interface IMvxPresentationAttribute
    {
        Type ViewType { get; set; }
        Type ViewModelType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxBasePresentationAttribute : Attribute, IMvxPresentationAttribute
    {
        public Type ViewType { get; set; }
        public Type ViewModelType { get; set; }
    }
}

namespace MvvmCross.Presenters
{
    public interface IMvxViewPresenter
    {
        Task<bool> Show(MvxViewModelRequest request);
        Task<bool> ChangePresentation(MvxPresentationHint hint);
        Task<bool> Close(IMvxViewModel viewModel);
    }

    public interface IMvxOverridePresentationAttribute
    {
        MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request);
    }

    public class MvxPresentationAttributeAction
    {
        public Func<Type, IMvxPresentationAttribute, MvxViewModelRequest, Task<bool>> ShowAction { get; set; }
        public Func<IMvxViewModel, IMvxPresentationAttribute, Task<bool>> CloseAction { get; set; }
    }

    public abstract class MvxViewPresenter : IMvxViewPresenter
    {
        readonly Dictionary<Type, Func<MvxPresentationHint, Task<bool>>> _hintHandlers = new Dictionary<Type, Func<MvxPresentationHint, Task<bool>>>();

        public abstract Task<bool> Show(MvxViewModelRequest request);
        public abstract Task<bool> Close(IMvxViewModel viewModel);

        public void AddPresentationHintHandler<THint>(Func<THint, Task<bool>> action) where THint : MvxPresentationHint
            => _hintHandlers[typeof(THint)] = hint => action((THint)hint);

        /// <summary>Runs the handler registered for the hint's type (or a base type).</summary>
        public virtual async Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            if (hint is MvxClosePresentationHint closeHint)
                return await Close(closeHint.ViewModelToClose);
            for (var type = hint.GetType(); type != null; type = type.BaseType)
            {
                if (_hintHandlers.TryGetValue(type, out var handler))
                    return await handler(hint);
            }
            return false;
        }
    }

    /// <summary>
    /// Finds the presentation attribute of the view registered for a request's view model (the first
    /// whose host is there; an IMvxOverridePresentationAttribute view may decide per request, else
    /// the class attribute, else CreatePresentationAttribute) and runs the action registered for its
    /// attribute type.
    /// </summary>
    public abstract class MvxAttributeViewPresenter : MvxViewPresenter
    {
        IDictionary<Type, MvxPresentationAttributeAction> _actions;
        readonly ConditionalWeakTable<IMvxViewModel, MvxBasePresentationAttribute> _shownAttributes = new ConditionalWeakTable<IMvxViewModel, MvxBasePresentationAttribute>();

        protected virtual IMvxViewsContainer ViewsContainer => Mvx.IoCProvider.Resolve<IMvxViewsContainer>();

        public IDictionary<Type, MvxPresentationAttributeAction> AttributeTypesToActionsDictionary
        {
            get
            {
                if (_actions == null)
                {
                    _actions = new Dictionary<Type, MvxPresentationAttributeAction>();
                    RegisterAttributeTypes();
                }
                return _actions;
            }
        }

        public abstract void RegisterAttributeTypes();

        public abstract MvxBasePresentationAttribute CreatePresentationAttribute(Type viewModelType, Type viewType);

        public virtual MvxBasePresentationAttribute GetPresentationAttribute(MvxViewModelRequest request)
        {
            // A view model with views in several hosts is shown by the first view whose host is there.
            var viewType = ViewsContainer.GetViewTypes(request.ViewModelType).FirstOrDefault(CanHost) ?? ViewsContainer.GetViewType(request.ViewModelType);
            var attribute = GetOverridePresentationAttribute(request, viewType)
                ?? viewType.GetCustomAttributes(typeof(MvxBasePresentationAttribute), true).Cast<MvxBasePresentationAttribute>().FirstOrDefault()
                ?? CreatePresentationAttribute(request.ViewModelType, viewType);
            attribute.ViewType ??= viewType;
            attribute.ViewModelType ??= request.ViewModelType;
            return attribute;
        }

        /// <summary>Whether the view's host is there to show it in (platforms look for the host view).</summary>
        protected virtual bool CanHost(Type viewType) => true;

        public virtual MvxBasePresentationAttribute GetOverridePresentationAttribute(MvxViewModelRequest request, Type viewType)
        {
            if (viewType == null || !typeof(IMvxOverridePresentationAttribute).IsAssignableFrom(viewType)) return null;
            // The view is asked without running its constructor: it only reads the request.
            var view = RuntimeHelpers.GetUninitializedObject(viewType);
            GC.SuppressFinalize(view);
            return ((IMvxOverridePresentationAttribute)view).PresentationAttribute(request);
        }

        protected MvxPresentationAttributeAction GetPresentationAttributeAction(MvxBasePresentationAttribute attribute)
        {
            for (var type = attribute.GetType(); type != null; type = type.BaseType)
            {
                if (AttributeTypesToActionsDictionary.TryGetValue(type, out var action)) return action;
            }
            throw new KeyNotFoundException($"The type {attribute.GetType().Name} is not configured in the presenter dictionary");
        }

        public override Task<bool> Show(MvxViewModelRequest request)
        {
            var attribute = GetPresentationAttribute(request);
            if (request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
                _shownAttributes.AddOrUpdate(instanceRequest.ViewModelInstance, attribute);
            return GetPresentationAttributeAction(attribute).ShowAction(attribute.ViewType, attribute, request);
        }

        public override Task<bool> Close(IMvxViewModel viewModel)
        {
            // The attribute the view model was shown with decides how it is closed.
            if (!_shownAttributes.TryGetValue(viewModel, out var attribute))
                attribute = GetPresentationAttribute(new MvxViewModelInstanceRequest(viewModel));
            return GetPresentationAttributeAction(attribute).CloseAction(viewModel, attribute);
        }
    }
}
