/*
 * An app lifecycle contract: a State drawn from AppControllerStates, events for start, stop and
 * resume, and the matching OnStart, OnResume and OnStop calls. The overloads let a caller skip
 * preloading from the persistent store on start, or skip the feed refresh on resume.
 */
using System;

using PrivoDex.Core.Models.ValueObjects;

using Newtonsoft.Json.Linq;

namespace PrivoDex.Core.Controllers
{
    public enum AppControllerStates
    {
        NotStarted,
        Started,
        Stopped,
        Resumed,
    }

    public interface IAppController
    {
        event EventHandler OnStarted;

        event EventHandler OnStopped;

        event EventHandler OnResumed;

        AppControllerStates State { get; }

        void ForceRefresh();

        void OnStart(JObject extras);

        void OnStart(JObject extras, bool skipPreloadFromPersistentStore);

        void OnResume();

        void OnResume(bool skipFeedRefreshOnResume);

        void OnStop();
    }
}
