/*
 * Async market-data lookups: other indexes by exchange number and language, top realtime entries
 * for an index and type, and one index's detail.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using GalraVo.Models;
using GalraVo.Models.Dto;

namespace GalraVo.Core
{
    public interface IInfoService
    {
        Task<IEnumerable<IndexDto>> GetOthersIndex(int exchange, string language);

        Task<IEnumerable<TopRealtime>> GetTopRealtimes(string INDEX, string type);

        Task<IEnumerable<IndexDto>> GetIndexDetail(string INDEX);
    }
}
