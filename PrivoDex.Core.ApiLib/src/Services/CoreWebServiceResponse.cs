/*
 * JSON envelope for typed calls; callers receive only Data.
 */
namespace PrivoDex.Core.ApiLib.Services
{
    public class CoreWebServiceResponse<TData>
    {
        public TData Data { get; set; }
    }
}
