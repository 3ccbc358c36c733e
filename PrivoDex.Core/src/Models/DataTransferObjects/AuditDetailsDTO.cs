/*
 * Records when something happened and which user did it.
 */
using System;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class AuditDetailsDTO
    {
        public DateTime At { get; set; }
        public UserSummaryDTO By { get; set; }
    }
}
