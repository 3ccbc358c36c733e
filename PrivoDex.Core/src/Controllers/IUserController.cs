/*
 * A contract for restoring users from the persistent store asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Controllers
{
    public interface IUserController
    {
        Task<IEnumerable<User>> RestoreFromPersistentStore();
    }
}
