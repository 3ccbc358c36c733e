using System;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Models.ValueObjects
{
    // What one user may do in one channel. The channel's owner always views and publishes, and
    // the owner's permission is never sent back to the server.
    public class AdminChannelPermission : MvxNotifyPropertyChanged
    {
        private bool _userCanView;
        private bool _userCanPublish;

        // A user the server holds no permission for yet.
        public AdminChannelPermission(Guid channelId, User user, bool userIsChannelOwner)
            : this(null, channelId, user, userIsChannelOwner)
        {
        }

        public AdminChannelPermission(Guid? id, Guid channelId, User user, bool userIsChannelOwner)
        {
            Id = id;
            ChannelId = channelId;
            User = user;
            UserIsChannelOwner = userIsChannelOwner;
            _userCanView = userIsChannelOwner;
            _userCanPublish = userIsChannelOwner;
        }

        // Null until the server has stored the permission.
        public Guid? Id { get; }

        public Guid ChannelId { get; }

        public User User { get; }

        public bool UserIsChannelOwner { get; }

        public bool UserCanView
        {
            get => _userCanView;
            set
            {
                if (_userCanView == value)
                {
                    return;
                }

                _userCanView = value;
                RaisePropertyChanged();
            }
        }

        public bool UserCanPublish
        {
            get => _userCanPublish;
            set
            {
                if (_userCanPublish == value)
                {
                    return;
                }

                _userCanPublish = value;
                RaisePropertyChanged();
            }
        }
    }
}
