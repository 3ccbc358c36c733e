/*
 * Plain property bag for an account's identity, subdomain, display details and branding colours,
 * with a flag marking whether it is the home account.
 */
using System;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class AccountDTO
    {
        public Guid Id { get; set; }

        public string SubDomain { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string IconUrl { get; set; }

        public string PrimaryColorHex { get; set; }

        public string PrimaryContrastColorHex { get; set; }

        public bool IsHomeAccount { get; set; }
    }
}
