/*
 * Reads an embedded resource's text by matching the end of its manifest name, and requires exactly
 * one resource to match.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace PrivoDex.Core.Utilities
{
    public static class EmbededResourceLoader
    {
        public static string GetFileAsString(string fileName)
        {
            // This overload searches the assembly that contains this class.
            return GetFileAsString(fileName, typeof(EmbededResourceLoader).GetTypeInfo().Assembly);
        }

        public static string GetFileAsString(string fileName, Assembly assembly)
        {
            // The suffix match ignores case under the current culture. "feed.html" matches
            // "PrivoDex.Core.Resources.feed.html" but also "otherfeed.html", which would trigger
            // the multiple-match error.
            var resources = assembly.GetManifestResourceNames().Where(x => x.EndsWith(fileName, StringComparison.CurrentCultureIgnoreCase)).ToArray();

            if (!resources.Any())
            {
                throw new Exception($"Resource ending with {fileName} not found.");
            }

            if (resources.Count() > 1)
            {
                throw new Exception($"Multiple resources ending with {fileName} found: {Environment.NewLine}{string.Join(Environment.NewLine, resources)}");
            }

            // StreamReader uses its default encoding detection; disposing it also closes the
            // resource stream.
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(resources.Single())))
            {
                return reader.ReadToEnd();
            }
        }
    }    
}
