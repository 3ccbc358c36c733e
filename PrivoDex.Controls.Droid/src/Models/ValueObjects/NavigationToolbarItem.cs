/*
 * Holds one toolbar menu item's icon name, title, enabled state and visibility, and raises
 * PropertyChanged whenever one of them really changes, so a bound menu can refresh. An optional
 * action from the constructor and an optional ICommand both run on a tap. While a command is set,
 * the item listens to its CanExecuteChanged and copies CanExecute into IsEnabled.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Android.Views;

namespace PrivoDex.Controls.Droid.Models.ValueObjects
{
    /// <summary>
    /// One item of a navigation toolbar menu, shown as its icon (a drawable name) or its title. A
    /// tap runs the constructor's action and then Command; while Command is set, IsEnabled follows
    /// its CanExecute.
    /// </summary>
    public class NavigationToolbarItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Null when the parameterless constructor was used; ExecuteAction then runs only the
        /// command.
        /// </summary>
        readonly Action _action;

        string _iconResource;
        string _title;
        /// <summary>
        /// Starts enabled so an item with no command can be tapped.
        /// </summary>
        bool _isEnabled = true;
        ViewStates _visibility = ViewStates.Visible;
        ICommand _command;

        public NavigationToolbarItem()
        {
        }

        public NavigationToolbarItem(Action action)
        {
            _action = action;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region PROPERTIES

        public string IconResource
        {
            get => _iconResource;
            set => SetProperty(ref _iconResource, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        public ViewStates Visibility
        {
            get => _visibility;
            set => SetProperty(ref _visibility, value);
        }

        public ICommand Command
        {
            get => _command;
            set
            {
                // Returning on the same command keeps the handler from being subscribed twice.
                if (_command == value)
                {
                    return;
                }

                // Detaching the old command stops it from changing IsEnabled on this item.
                if (_command != null)
                {
                    _command.CanExecuteChanged -= Command_CanExecuteChanged;
                }

                _command = value;

                if (_command != null)
                {
                    _command.CanExecuteChanged += Command_CanExecuteChanged;
                    // Syncs IsEnabled at once instead of waiting for the first CanExecuteChanged.
                    // Clearing the command leaves IsEnabled at its last value.
                    IsEnabled = _command.CanExecute(null);
                }

                OnPropertyChanged(nameof(Command));
            }
        }

        #endregion PROPERTIES

        /// <summary>
        /// The command runs only when it can execute at the time of the tap.
        /// </summary>
        public void ExecuteAction()
        {
            // The action runs even when the command cannot execute.
            _action?.Invoke();

            if (Command?.CanExecute(null) == true)
            {
                Command.Execute(null);
            }
        }

        void Command_CanExecuteChanged(object sender, EventArgs e)
        {
            // Falls back to true if the command has been cleared when the event arrives.
            IsEnabled = _command?.CanExecute(null) ?? true;
        }

        /// <summary>
        /// Equals handles null and boxed values, so setting an equal value raises no event;
        /// CallerMemberName supplies the calling property's name.
        /// </summary>
        void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
            {
                return;
            }

            field = value;
            OnPropertyChanged(propertyName);
        }

        void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
