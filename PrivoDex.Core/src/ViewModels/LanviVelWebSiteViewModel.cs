/*
 * Declares a view model that adds nothing to MvxViewModel.
 */
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    public class LanviVelWebSiteViewModel : MvxViewModel
    {
    }
}
