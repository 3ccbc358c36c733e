/*
 * Commands a block editor exposes for adding each block kind and for removing the block passed as
 * the parameter.
 */
using System.Windows.Input;
using MvvmCross.ViewModels;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.ViewModels
{
    public interface IAdvancedPostToolkitViewModel
    {
        ICommand AddTextBlockCommand { get; }
        ICommand AddImageBlockCommand { get; }
        ICommand AddMediaBlockCommand { get; }
        ICommand AddButtonBlockCommand { get; }
        ICommand RemoveContentBlockCommand { get; }
    }
}
