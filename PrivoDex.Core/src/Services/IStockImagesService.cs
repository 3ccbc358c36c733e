/*
 * Declares loading stock images, grouped into ItemsGroup values, without a cancellation token.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Services
{
    public interface IStockImagesService
    {
        Task<IEnumerable<ItemsGroup>> GetStockImages();
    }
}
