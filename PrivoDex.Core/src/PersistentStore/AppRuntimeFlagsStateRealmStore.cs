/*
 * Persists the app's runtime flags, here one push-notification setup flag, by mapping between the
 * IAppRuntimeFlagsState interface and its Realm entity on top of the shared state store base.
 */
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.PersistentStore
{
    internal class AppRuntimeFlagsStateRealmStore : StateDataRealmStoreBase<IAppRuntimeFlagsState, AppRuntimeFlagsStateEntity>
    {
        public AppRuntimeFlagsStateRealmStore(ILogManager logManager) : base("AppRuntimeFlags", logManager) { }

        protected override AppRuntimeFlagsStateEntity Translate(IAppRuntimeFlagsState item) =>
            new AppRuntimeFlagsStateEntity() { IsInitialPushNotificationsSetupRequired = item.IsInitialPushNotificationsSetupRequired };

        /// <summary>
        /// Reading returns a new value object rather than the entity itself.
        /// </summary>
        protected override IAppRuntimeFlagsState TranslateBack(AppRuntimeFlagsStateEntity entity) =>
                                                          new AppRuntimeFlagsStateValue() { IsInitialPushNotificationsSetupRequired = entity.IsInitialPushNotificationsSetupRequired };

        /// <summary>
        /// The default state marks initial push-notification setup as still required (true).
        /// </summary>
        protected override IAppRuntimeFlagsState CreateDefaultState() =>
                                                          new AppRuntimeFlagsStateValue() { IsInitialPushNotificationsSetupRequired = true };
    }
}
