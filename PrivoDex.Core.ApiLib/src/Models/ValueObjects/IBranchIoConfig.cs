/*
 * Branch.io keys for development and production builds.
 */
namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
    public interface IBranchIoConfig
    {
        string DevelopmentAppKey { get; }

        string ProductionAppKey { get; }
    }
}
