/*
 * Sets how often a module refreshes, the async refresh to run, and whether push notifications also
 * trigger a refresh.
 */
using System;
using System.Threading.Tasks;

namespace PrivoDex.Core.ApiLib.Framework
{
    public interface IRefreshableModule
    {
        TimeSpan RefreshInterval { get; }

        Func<Task> RefreshAction { get; }

        bool RefreshOnPushNotification { get; }
    }
}
