/*
 * Keeps one process-wide instance of the referring-params service and connects it to the Branch
 * SDK on Android. Init must run first: it builds the instance once, and later calls return that
 * same instance and ignore their arguments. Current reads the instance under the same lock and
 * throws if Init has not run. RegisterAndroidApplication hands the application to BranchAndroid.
 * RegisterAndroidActivity hands over the activity, the production key from static config and the
 * shared instance.
 */
using Android.Content;
using Android.Runtime;
using BranchXamarinSDK;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Enums;
using PrivoDex.Core.Helper;
using PrivoDex.Core.Services;
using System;
using PrivoDex.Core.Extensions;
using J = Org.Json;

namespace PrivoDex.Droid.Services {
    public class AppInstallReferringParamsService : AppInstallReferringParamsServiceBase {
        private static readonly Object _lockObject = new Object();
        private static AppInstallReferringParamsService _current;

        private readonly IAppConfigManager _appConfigManager;

        /// <summary>
        /// Hides the base class Current so callers get this Android type; it throws instead of
        /// returning null.
        /// </summary>
        public static new AppInstallReferringParamsService Current {
            get {
                lock (_lockObject) {
                    EnsureServiceInitialised();
                    return _current;
                }
            }
        }

        public static AppInstallReferringParamsService Init(IAppConfigManager appConfigManager, ILogManager logManager, ITrackEventManager trackEventManager) {
            lock (_lockObject) {
                if (_current != null) {
                    return _current;
                }

                _current = new AppInstallReferringParamsService(logManager, trackEventManager, appConfigManager);
                return _current;
            }
        }

        protected AppInstallReferringParamsService(ILogManager logManager, ITrackEventManager trackEventManager, IAppConfigManager appConfigManager) : base(logManager, trackEventManager, appConfigManager) {
            _appConfigManager = appConfigManager;
        }

        public void RegisterAndroidApplication(Android.App.Application application) {
            lock (_lockObject) {
                BranchAndroid.GetAutoInstance(application);
            }
        }

        public void RegisterAndroidActivity(Android.App.Activity activity) {
            lock (_lockObject) {
                // Passes _current, not this; it is set by Init, which must have run for this
                // instance to exist.
                BranchAndroid.Init(activity, _appConfigManager.StaticConfig.BranchIo.ProductionAppKey, _current);
            }
        }

        private static void EnsureServiceInitialised() {
            if (_current == null) {
                throw new Exception("Service current instance is not initialised yet. Call Init first.");
            }
        }
    }
}
