/*
 * Carries the id of the channel to edit and, optionally, a root view model to close when editing
 * ends; the one-argument constructor leaves the root null.
 */
using System;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    public class AdminChannelSettingsViewModelParameter
    {
        public AdminChannelSettingsViewModelParameter(Guid channelId) : this(channelId, default(IMvxViewModel))
        { }

        public AdminChannelSettingsViewModelParameter(Guid channelId, IMvxViewModel rootViewModel)
        {
            ChannelId = channelId;
            RootViewModel = rootViewModel;
        }

        public Guid ChannelId { get; }
        public IMvxViewModel RootViewModel { get; }
    }
}
