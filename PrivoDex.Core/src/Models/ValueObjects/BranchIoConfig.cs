/*
 * Plain holder for the development and production app keys, assigned after construction.
 */
using PrivoDex.Core.ApiLib.Models.ValueObjects;

namespace PrivoDex.Core.Models.ValueObjects
{
    internal class BranchIoConfig : IBranchIoConfig
    {
        public string DevelopmentAppKey { get; set; }
        public string ProductionAppKey { get; set; }
    }
}
