/*
 * Pairs a fixed account Guid, set only by the constructor, with a settable remote config.
 */
using System;
using PrivoDex.Core.Models.DataTransferObjects;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class AccountRemoteConfig : IAccountRemoteConfig, IIdentifiableObject
    {
        public AccountRemoteConfig(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public AppRemoteConfigDTO RemoteConfig { get; set; }
    }
}
