/*
 * Holds static and remote app config; FetchRemoteConfig reports success as a bool, and
 * IsRemoteConfigFetched tells whether a fetch has completed, with events for the fetch and for
 * open-access mode changes.
 */
using System;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Models.ValueObjects;

namespace PrivoDex.Core.ApiLib.Utilities
{
    public interface IAppConfigManager
    {
        event EventHandler RemoteConfigFetched;

        event EventHandler OpenAccessModeChanged;

        IAppStaticConfig StaticConfig { get; }

        IAppRemoteConfig RemoteConfig { get; }

        bool IsRemoteConfigFetched { get; }

        bool IsOpenAccessMode { get; set; }

        Task<bool> FetchRemoteConfig();
    }
}
