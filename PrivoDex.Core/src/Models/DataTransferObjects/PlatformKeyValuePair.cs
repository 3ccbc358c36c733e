/*
 * Holds one value each for iOS and Android, plus a converter that gives JSON.NET a new empty
 * instance to fill.
 */
using System;
using Newtonsoft.Json.Converters;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class PlatformKeyValuePair<T>
    {
        public T IOS { get; set; }
        public T Android { get; set; }
    }

    public class PlatformKeyValuePairConverter<T> : CustomCreationConverter<PlatformKeyValuePair<T>>
    {
        public override PlatformKeyValuePair<T> Create(Type objectType)
        {
            return new PlatformKeyValuePair<T>();
        }
    }
}
