/*
 * Declares price fetching (a symbol list as one string, cached prices, realtime pushes per stock
 * code) and a stock data service that builds watchlists, refreshes them and applies pushed price
 * data. The stock data service also has Start and Stop calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraVo.Models;
using GalraVo.Models.Dto.LivePriceModel;
using GalraVo.ViewModels.Info;

namespace GalraVo.Services.Price
{
    public interface IPriceService
    {
        Task<string> GetSymbolList();

        Task<IEnumerable<CacheFuturesPriceDto>> GetPriceList();

        Task<IEnumerable<FuturesPricePush>> GetRealtimePrice(string stockCode);
    }

    public interface IStockDataService {
        /// <summary>
        /// Takes the watchlist entry by ref, so the callee can replace the caller's variable.
        /// </summary>
        void InstanceStockData(ref StockPriceWatchlist StockPriceWatchlist, string stockCode);

        void Start();

        void Stop();

        void InitStockWatchlist(string[] stockCodeArray, List<TemplateCodeList> templateCodeLists);

        void GenerateStockDictionary(List<TemplateCodeList> templateCodeLists);

        Task RefreshStockData();

        void UpdateStockDataToWatchlist_PushData(IEnumerable<FuturesPricePush> newData);
        /// <summary>
        /// List overload of InstanceStockData, also by ref, taking the codes as one string.
        /// </summary>
        void InstanceStockData(ref List<StockPriceWatchlist> stockWatchList, string codeList);

        void RefreshKeyCheckApi();
    }
}
