using PrivoDex.Core.Models.DataTransferObjects;

namespace PrivoDex.Core.Models.ValueObjects
{
    // The remote config last fetched for an account; Id is the account id.
    public interface IAccountRemoteConfig : IIdentifiableObject
    {
        AppRemoteConfigDTO RemoteConfig { get; set; }
    }
}
