/*
 * Realm row for one account's remote config, keyed by the account id string, with the config held
 * as JSON text.
 */
using Realms;

namespace PrivoDex.Core.PersistentStore
{
    [Preserve(AllMembers = true)]
    public class AccountRemoteConfigEntity : RealmObject, IIdentifiableRealmObject
    {
        [PrimaryKey]
        [Preserve]
        public string Id { get; set; }

        [Preserve]
        public string JsonString { get; set; }
    }
}
