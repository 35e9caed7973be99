/*
 * Declares a local store for error codes, stock info, stock codes, order templates, chart symbols
 * and notifications, with calls to clear it. The save calls take whole collections and return an
 * int. Several getters take an isReload flag, so each caller chooses per call whether to reload.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using GalraVo.Models.Configurations;
using GalraVo.Models.Dto;
using GalraVo.Models.Notification;

namespace GalraVo.Services.Database
{
    /// <summary>
    /// Three possible states for a transfer permission check: not checked, registered or not
    /// registered.
    /// </summary>
    public enum EnumCheckPermissionTransfer { NotCheck, Registered, NotRegistered }
    public interface IDatabaseService
    {
        void DeleteRealm();
        /// <summary>
        /// Generic over T, so one method serves every stored table type.
        /// </summary>
        Task<int> DeleteAllTableAsync<T>();
        Task<int> SaveAllErrorCodeFuture(IEnumerable<ErrorCodeDto> errorsCode);
        /// <summary>
        /// The "Future" error codes are a separate set from the trading error codes read by
        /// GetAllErrorCodeTrading and GetItemErrorCodeTrading, though both are keyed by a long id.
        /// </summary>
        Task<ErrorCodeDto> GetItemErrorCodeFuture(long errorId);
        Task<int> SaveAllStockInfoAsync(IEnumerable<StockInfoDto> listStockInfoDto);
        Task<IEnumerable<StockInfoDto>> GetAllStockInfoAsync();
        /// <summary>
        /// Looks up one stock by symbol, with the same per-call reload flag as the other getters.
        /// </summary>
        Task<StockInfoDto> GetItemStockInfoAsync(string symbol,bool isReload);
        Task<List<string>> GetAllStockCodeAsync();
        Task<IEnumerable<AccountErrorCodeInfo>> GetAllErrorCodeTrading();
        Task<AccountErrorCodeInfo> GetItemErrorCodeTrading(long errorId);

        Task<List<Models.OrderTemplateModelExtend>> GetOrderTemplateModelExtendsAsync(bool isReLoad);

        Task<IEnumerable<ChartObjDto>> GetStockSymbolAsync(bool isReload);
        Task<bool> UpdateNotification();
        Task<List<NotiModelExtension>> GetAllNotifycation();
        Task<bool> DeleteCacheNotification();
        Task<bool> CheckDateSendNotification();
        Task UpdateStatusNotification(IEnumerable<Models.Notification.NotiModelExtension> dataNoti);
    }
}
