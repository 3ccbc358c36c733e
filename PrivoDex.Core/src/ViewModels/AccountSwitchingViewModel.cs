/*
 * Account switching view model with no state, commands or behaviour of its own.
 */
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    public class AccountSwitchingViewModel : MvxViewModel
    {
        public AccountSwitchingViewModel()
        {
        }
    }
}
