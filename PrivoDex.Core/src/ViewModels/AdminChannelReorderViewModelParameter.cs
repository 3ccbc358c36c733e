/*
 * Carries the parent channel whose children the reorder view lists; a null parent is kept as null.
 */
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.ViewModels
{
    public class AdminChannelReorderViewModelParameter
    {
        public AdminChannelReorderViewModelParameter(Channel parentChannel)
        {
            ParentChannel = parentChannel;
        }

        public Channel ParentChannel { get; }
    }
}
