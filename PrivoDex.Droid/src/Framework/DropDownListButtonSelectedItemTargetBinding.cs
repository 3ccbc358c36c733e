/*
 * Binds the selected item of a DropDownListButton, two way: the source value selects the item,
 * and a pick from the list is written back through SelectedItemChanged.
 */
using System;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using PrivoDex.Droid.Controls;

namespace PrivoDex.Droid.Framework
{
    /// <summary>
    /// Keeps a DropDownListButton's SelectedItem and a view-model value in step in both directions.
    /// SetValueImpl writes incoming values straight to SelectedItem. SubscribeToEvents hooks
    /// SelectedItemChanged so that each change the control raises goes back through
    /// FireValueChanged, and Dispose unhooks it. The _subscribed flag is shared by these two:
    /// repeated subscribe calls add only one handler, and disposing removes only a handler that was
    /// actually added.
    /// </summary>
    public class DropDownListButtonSelectedItemTargetBinding : MvxAndroidTargetBinding<DropDownListButton, object>
    {
        private bool _subscribed;

        public DropDownListButtonSelectedItemTargetBinding(DropDownListButton target) : base(target)
        {
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.TwoWay; }
        }

        protected override void SetValueImpl(DropDownListButton target, object value)
        {
            target.SelectedItem = value;
        }

        public override void SubscribeToEvents()
        {
            if (_subscribed || Target == null)
            {
                return;
            }

            Target.SelectedItemChanged += Target_SelectedItemChanged;
            _subscribed = true;
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && _subscribed && Target != null)
            {
                Target.SelectedItemChanged -= Target_SelectedItemChanged;
                _subscribed = false;
            }

            base.Dispose(isDisposing);
        }

        private void Target_SelectedItemChanged(object sender, EventArgs e)
        {
            // Reads SelectedItem again from the control, because the plain EventArgs carry no
            // item.
            FireValueChanged(Target.SelectedItem);
        }
    }
}
