/*
 * A single async call that returns a market status as a raw string.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace GalraVo.Core
{
    public interface IInfoServiceHO
    {
        Task<string> GetMarketStatusHO();
    }
}
