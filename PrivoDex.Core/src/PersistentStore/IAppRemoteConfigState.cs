/*
 * A stored app remote config together with the time it was last updated.
 */
using System;
using PrivoDex.Core.Models.DataTransferObjects;

namespace PrivoDex.Core.PersistentStore
{
    public interface IAppRemoteConfigState
    {
        DateTime LastUpdated { get; set; }

        AppRemoteConfigDTO AppRemoteConfig { get; set; }
    }
}
