/*
 * A persisted runtime flag telling whether initial push notification setup is still needed.
 */
namespace PrivoDex.Core.PersistentStore
{
    public interface IAppRuntimeFlagsState
    {
        bool IsInitialPushNotificationsSetupRequired { get; set; }
    }
}
