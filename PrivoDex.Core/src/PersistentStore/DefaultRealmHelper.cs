/*
 * Opens the app's default Realm, creating it if needed, at the schema version taken from the
 * static app config. On failure it reports the exception to the event tracker, logs its message,
 * and rethrows it to the caller.
 */
using System;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Utilities;
using MvvmCross;
using Realms;

namespace PrivoDex.Core.PersistentStore
{
    public static class DefaultRealmHelper
    {
        public static Realm GetRealmInstance()
        {
            //Create/or open if already exists Realm with default configurations
            var realmConfig = new RealmConfiguration()
            {
                SchemaVersion = (ulong)AppConfigManager.Current.StaticConfig.PersistentStoreSchemaVersion
            };

            try
            {
                return Realm.GetInstance(realmConfig);
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ITrackEventManager>().TrackHandledExceptionEvent(ex);
                Mvx.IoCProvider.Resolve<ILogManager>().GetLog().Debug("REALM init problem: " + ex.Message);
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }
    }
}
