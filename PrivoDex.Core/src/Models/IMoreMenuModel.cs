/*
 * Exposes menu entries in groups through one synchronized, observable collection that views can
 * bind to.
 */
using PrivoDex.Core.Collections;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Models
{
    public interface IMoreMenuModel
    {
        SynchronizedObservableCollection<ItemsGroup<IMoreMenuItem>> MenuItems { get; }
    }
}
