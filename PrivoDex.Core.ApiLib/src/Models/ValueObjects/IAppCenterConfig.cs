/*
 * Holds the single App Center app secret.
 */
namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
    public interface IAppCenterConfig
    {
        string AppSecret { get; }
    }
}
