/*
 * Carries the channel to edit and the root view model that the participants screen closes on
 * dismiss; the constructor sets both, and neither changes afterwards.
 */
using PrivoDex.Core.Models.ValueObjects;

using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    public class AdminChannelParticipantsViewModelParameter
    {
        public AdminChannel Channel { get; }
        public IMvxViewModel RootViewModel { get; }

        public AdminChannelParticipantsViewModelParameter(AdminChannel channel, IMvxViewModel rootViewModel)
        {
            Channel = channel;
            RootViewModel = rootViewModel;
        }
    }
}
