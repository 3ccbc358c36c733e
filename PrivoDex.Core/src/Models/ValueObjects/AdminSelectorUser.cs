using MvvmCross.ViewModels;

namespace PrivoDex.Core.Models.ValueObjects
{
    // A user in the admin picker; IsAdmin is the pending choice and IsUpdated marks it for saving.
    public class AdminSelectorUser : MvxNotifyPropertyChanged
    {
        private bool _isAdmin;

        public AdminSelectorUser(User user, bool isAdmin)
        {
            User = user;
            _isAdmin = isAdmin;
        }

        public User User { get; }

        public bool IsUpdated { get; set; }

        public bool IsAdmin
        {
            get => _isAdmin;
            set
            {
                if (_isAdmin == value)
                {
                    return;
                }

                _isAdmin = value;
                RaisePropertyChanged();
            }
        }
    }
}
