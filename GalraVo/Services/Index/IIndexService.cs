/*
 * Declares asynchronous fetches of the Hnx, Hsx and combined index models, plus the market status
 * as a string.
 */
using System.Threading.Tasks;
using GalraVo.Models;

namespace GalraVo.Services.Index
{
    public interface IIndexService
    {
        Task<IndexModelExtend> GetIndexHnx();
        Task<IndexModelExtend> GetIndexHsx();
        Task<IndexModelExtend> GetIndexAll();

        Task<string> GetMarketStatus();
    }
}
