using System;
using PrivoDex.Core.ApiLib.Services;

namespace PrivoDex.Core.Services
{
    // Web service settings scoped to a content library and the uni-app it belongs to.
    public interface IContentLibraryWebServiceConfiguration : ICoreWebServiceConfiguration
    {
        Guid LibraryId { get; }

        Guid UniAppId { get; }
    }
}
