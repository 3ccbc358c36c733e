/*
 * Supplies the branded build's content scope: a fixed library name and a library id read from the
 * embedded app.config.json.
 */
using PrivoDex.Core.Utilities;
using Newtonsoft.Json.Linq;
using System;
using System.Reflection;

namespace PrivoDex.BrandedApp.Shared.Utilities
{
    public class BrandedAppContentScopeConstraint : IAppContentScopeConstraint
    {
        private Guid _contentLibraryId;

        public BrandedAppContentScopeConstraint()
        {

        }

        public Guid ContentLibraryId
        {
            get
            {
                // An empty Guid marks the id as not yet loaded, so it is parsed from
                // config.libraryId in the embedded JSON and cached. Later reads then skip the
                // file, unless the stored id is itself empty.
                if (_contentLibraryId == default(Guid))
                {
                    var appConfig = EmbededResourceLoader.GetFileAsString("app.config.json", GetType().GetTypeInfo().Assembly);
                    var config = JObject.Parse(appConfig);
                    var libraryId = config["config"]["libraryId"].ToObject<Guid>();
                    _contentLibraryId = libraryId;
                }
                return _contentLibraryId;
            }
        }

        public string ContentLibraryName => "BrandedApp";

        public event EventHandler ContentScopeChanged;
    }
}
