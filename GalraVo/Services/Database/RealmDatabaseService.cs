/*
 * Keeps app-wide reference data in static in-memory lists: stock info, futures and trading error
 * codes, order templates and chart symbols. Notifications are stored in a local Realm database.
 * Each getter fills its list on first use, or when asked to reload, by resolving a service from
 * the App's Prism container, so nothing is fetched unless Application.Current is the App. Because
 * the lists are static, every instance shares them, and a list that comes back empty is fetched
 * again on the next call. The notification methods open Realms from one configuration, sync them
 * with the notification service, prune old entries and mark entries as read.
 */
using GalraVo.Configurations;
using GalraVo.Core;
using GalraVo.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalraVo.Models;
using GalraVo.Models.Configurations;
using GalraVo.Models.Dto;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Prism.Ioc;
using Realms;
using GalraVo.Services.Cache;
using GalraVo.Services.CacheFG;
using GalraVo.Models.Notification;
using GalraVo.Services.Chart;
using System.Reactive.Linq;
using GalraVo.Services.Order;
using GalraVo.Services.Notification;

namespace GalraVo.Services.Database
{
    public class RealmDatabaseService : IDatabaseService
    {
        /// <summary>
        /// Futures error codes: the gateway list followed by the local AppSettings codes. It is
        /// filled by GetItemErrorCodeFuture or SaveAllErrorCodeFuture.
        /// </summary>
        static IEnumerable<ErrorCodeDto> _listErrorCodeFuture;
        /// <summary>
        /// Trading error codes, built the same way from ICacheService. DeleteAllTableAsync leaves
        /// this list in place.
        /// </summary>
        static IEnumerable<AccountErrorCodeInfo> _listErrorCodeTrading;
        static IEnumerable<StockInfoDto> _listStockInfoDto;
        static IEnumerable<OrderTemplateModelExtend> _orderTemplateListExtend;
        static IEnumerable<ChartObjDto> _listStockBasic;
        readonly RealmConfiguration _configuration;
        readonly INotificationService _notificationService;
        /// <summary>
        /// Age limit in days for stored notifications. With 15, the cutoff is today's midnight
        /// minus 15 days, and CheckDateSendNotification compares ScheduleDateTmp against it.
        /// </summary>
        int _timeCache = 15;
        public RealmDatabaseService(INotificationService notificationService)
        {
            _notificationService = notificationService;
            // Every Realm opened by this class uses this one configuration, built from the
            // database name in AppConstants, so all notification methods see the same file.
            _configuration = new RealmConfiguration(AppConstants.TradingConstants.DatabaseLocalRealm);
        }
        private Realm _getInstance()
        {
            return Realm.GetInstance(_configuration);
        }
        #region Common
        /// <summary>
        /// Clears the stock info, futures error code, order template and chart symbol lists, so the
        /// next getter for each fetches again. The Realm file and the trading error codes are left
        /// as they are.
        /// </summary>
        public Task<int> DeleteAllTableAsync<T>()
        {
            _listStockInfoDto = null;
            _listErrorCodeFuture = null;
            _orderTemplateListExtend = null;
            _listStockBasic = null;
            return Task.FromResult(1);
        }
        /// <summary>
        /// Replaces the futures error code list as given. A null or empty list makes the next
        /// GetItemErrorCodeFuture call fetch again.
        /// </summary>
        public Task<int> SaveAllErrorCodeFuture(IEnumerable<ErrorCodeDto> errorsCode)
        {
            _listErrorCodeFuture = errorsCode;
            return Task.FromResult(1);
        }
        /// <summary>
        /// Deletes the Realm file for the shared configuration. A failure is tracked and not
        /// rethrown.
        /// </summary>
        public void DeleteRealm()
        {
            try
            {
                Realm.DeleteRealm(_configuration);
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }  

        }
        /// <summary>
        /// Looks up one futures error code by id, building the cached list first when it is null or
        /// empty. The list is the gateway result followed by every AppSettings.ErrorCodes entry,
        /// each with its message translated. Since FirstOrDefault takes the first match, a gateway
        /// entry wins over a local one with the same id.
        /// </summary>
        public async Task<ErrorCodeDto> GetItemErrorCodeFuture(long errorId)
        {
            if (_listErrorCodeFuture == null || !_listErrorCodeFuture.Any())
            {
                if ((Application.Current as App) is { } app)
                {
                    var cacheFGService = app.Container.Resolve<ICacheFGService>();
                    var translate = app.Container.Resolve<ITranslateService>();
                    var listErrorCodeApi = await cacheFGService.GetListErrorCode();
                    listErrorCodeApi ??= new List<ErrorCodeDto>();
                    var listErrorCode = AppSettings.ErrorCodes;
                    var listErrorCodeFuture = listErrorCodeApi.ToList();
                    // Local codes are appended only when the gateway returned something. With 3
                    // gateway codes and 2 local ones the cache holds 5. With none it stays empty,
                    // so the next lookup calls the gateway again.
                    if (listErrorCodeFuture.Any())
                    {
                        foreach (var error in listErrorCode)
                        {
                            var item = new ErrorCodeDto
                            {
                                Aholder = "",
                                ErrorId = error.ErrorId,
                                ErrorMessageEn = error.ErrorMessage,
                                ErrorMessageVn = translate.Translate(error.ErrorMessage)
                            };
                            listErrorCodeFuture.Add(item);
                        }
                    }
                    _listErrorCodeFuture = listErrorCodeFuture;
                }
            }
            // Null when no code has this id, or when the list was never built because
            // Application.Current is not the App.
            return _listErrorCodeFuture?.FirstOrDefault(i => i.ErrorId == errorId);
        }
        #endregion

        #region CacheMarket
        /// <summary>
        /// Replaces the stock info cache directly, without fetching.
        /// </summary>
        public Task<int> SaveAllStockInfoAsync(IEnumerable<StockInfoDto> listStockInfoDto)
        {
            _listStockInfoDto = listStockInfoDto;
            return Task.FromResult(1);
        }
        /// <summary>
        /// Returns the cached stock info, fetching from the gateway only when the list is null or
        /// empty. A failed fetch leaves it null.
        /// </summary>
        public async Task<IEnumerable<StockInfoDto>> GetAllStockInfoAsync()
        {
            if (_listStockInfoDto == null || !_listStockInfoDto.Any())
            {
                if ((Application.Current as App) is { } app)
                {
                    var cacheFGService = app.Container.Resolve<ICacheFGService>();
                    _listStockInfoDto = await cacheFGService.GetListStockInfo();
                }
            }
            return _listStockInfoDto;
        }
        /// <summary>
        /// Finds one stock by an exact, case-sensitive code match. isReload forces a gateway fetch
        /// even when the cache is filled; otherwise an empty cache is filled through
        /// GetAllStockInfoAsync. Any exception, including one from a cached stock with a null
        /// StockCode, is swallowed and yields null.
        /// </summary>
        public async Task<StockInfoDto> GetItemStockInfoAsync(string symbol, bool isReload)
        {
            try
            {
                if (isReload)
                {
                    if ((Application.Current as App) is { } app)
                    {
                        var cacheFGService = app.Container.Resolve<ICacheFGService>();
                        _listStockInfoDto = await cacheFGService.GetListStockInfo();
                    }
                }
                else if (_listStockInfoDto == null || !_listStockInfoDto.Any())
                {
                    await GetAllStockInfoAsync();
                }
                return _listStockInfoDto?.FirstOrDefault(x => x.StockCode.Equals(symbol));

            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Builds the trading error code list like the futures one. It takes the account error
        /// codes from ICacheService, then appends the translated AppSettings codes only when that
        /// result is non-empty.
        /// </summary>
        public async Task<IEnumerable<AccountErrorCodeInfo>> GetAllErrorCodeTrading()
        {
            if (_listErrorCodeTrading == null || !_listErrorCodeTrading.Any())
            {
                if ((Application.Current as App) is { } app)
                {
                    var cacheService = app.Container.Resolve<ICacheService>();
                    var translate = app.Container.Resolve<ITranslateService>();
                    var listErrorCodeApi = await cacheService.GetAccountErrorCode();
                    if (listErrorCodeApi == null)
                    {
                        listErrorCodeApi = new List<AccountErrorCodeInfo>();
                    }
                    var listErrorCode = AppSettings.ErrorCodes;
                    var listErrorCodeFuture = listErrorCodeApi.ToList();
                    if (listErrorCodeFuture.Any())
                    {
                        foreach (var error in listErrorCode)
                        {
                            var item = new AccountErrorCodeInfo()
                            {
                                ErrorCode = error.ErrorId,
                                ErrorMessage_EN = error.ErrorMessage,
                                ErrorMessage_VN = translate.Translate(error.ErrorMessage)
                            };
                            listErrorCodeFuture.Add(item);
                        }
                    }
                    _listErrorCodeTrading = listErrorCodeFuture;
                }
            }
            return _listErrorCodeTrading;
        }

        public async Task<AccountErrorCodeInfo> GetItemErrorCodeTrading(long errorId)
        {
            // Goes through GetAllErrorCodeTrading so an empty cache is filled first. The result is
            // written back to the same static field.
            _listErrorCodeTrading = await GetAllErrorCodeTrading();
            if (_listErrorCodeTrading != null && _listErrorCodeTrading.Any())
            {
                return _listErrorCodeTrading.FirstOrDefault(i => i.ErrorCode == errorId);
            }

            return null;
        }
        #endregion
        #region GetDataTemplate
        /// <summary>
        /// Returns the StockCode of each cached stock in list order, filling the cache first if
        /// needed. When nothing could be loaded, it returns an empty list, not null.
        /// </summary>
        public async Task<List<string>> GetAllStockCodeAsync()
        {
            if (_listStockInfoDto == null || !_listStockInfoDto.Any())
            {
                await GetAllStockInfoAsync();
            }
            if (_listStockInfoDto != null)
            {
                var listStockCode = new List<string>();
                foreach (var item in _listStockInfoDto)
                {
                    listStockCode.Add(item.StockCode);
                }
                return listStockCode;
            }
            return new List<string>();
        }
        /// <summary>
        /// Copies each template from IOrderTemplateService into an OrderTemplateModelExtend, field
        /// by field, and caches the result. A reload or an empty cache triggers the fetch; if the
        /// service returns null, the previous cache stays. The caller gets a new List each time, so
        /// changing that list does not alter the cache, though the items themselves are shared.
        /// </summary>
        public async Task<List<OrderTemplateModelExtend>> GetOrderTemplateModelExtendsAsync(bool isReLoad)
        {
            if (isReLoad || (_orderTemplateListExtend == null || !_orderTemplateListExtend.Any()))
            {
                if ((Application.Current as App) is { } app)
                {
                    var templateService = app.Container.Resolve<IOrderTemplateService>();
                    var listTemplateApi = await templateService.GetListOrderTemplate();
                    if (listTemplateApi != null)
                    {
                        var listTemplate = new List<OrderTemplateModelExtend>();
                        foreach (var item in listTemplateApi)
                        {
                            listTemplate.Add(new OrderTemplateModelExtend
                            {
                                Symbol = item.Symbol,
                                ClientCode = item.ClientCode,
                                OrderType = item.OrderType,
                                Quantity = item.Quantity,
                                Price = item.Price,
                                ProfitNo = item.ProfitNo,
                                LossNo = item.LossNo,
                                Spread = item.Spread,
                                Col7 = item.Col7,
                                Col8 = item.Col8,
                                Col9 = item.Col9,
                                Score = item.Score,
                                ErrorCode = item.ErrorCode
                            });
                        }
                        _orderTemplateListExtend = listTemplate;
                    }
                }
            }
            return _orderTemplateListExtend != null ? _orderTemplateListExtend.ToList() : null;
        }
        #endregion
        #region CacheChart
        /// <summary>
        /// Returns chart symbols from IChartService, fetching again when isReload is set or the
        /// cache is empty. A failed fetch sets the cache to null.
        /// </summary>
        public async Task<IEnumerable<ChartObjDto>> GetStockSymbolAsync(bool isReload)
        {
            if (isReload || _listStockBasic == null || !_listStockBasic.Any())
            {
                if ((Application.Current as App) is { } app)
                {
                    var chartService = app.Container.Resolve<IChartService>();
                    _listStockBasic = await chartService.GetListStockChartAsync();
                }
            }
            return _listStockBasic;
        }
        #endregion
        #region Notification
        /// <summary>
        /// Pulls new notifications into Realm. If Realm already holds some, the ScheduleDate of the
        /// entry with the latest ScheduleDateTmp is converted to epoch time and passed to
        /// GetNotiList, so only newer ones are requested. An empty store asks with 0 for the full
        /// list. Returns false only when an exception was tracked.
        /// </summary>
        public async Task<bool> UpdateNotification()
        {
            try
            {
                using Realm realm = _getInstance();
                var items = realm.All<NotiModelExtension>();

                var checkSendTime90 = DateTime.Today - TimeSpan.FromDays(_timeCache);
                if(items != null && items.Any())
                {
                    var isoTime90 = items.ToList().OrderByDescending(x => x.ScheduleDateTmp).FirstOrDefault()?.ScheduleDate;
                    var dataNewNoti = await _notificationService.GetNotiList(DateHelper.ConvertStringToEpochTime(isoTime90));
                    if (dataNewNoti != null && dataNewNoti.Any())
                    {
                        // All received items are added in a single write transaction.
                        realm.Write(() => dataNewNoti.ForEach(x => realm.Add(x, false)));
                    }
                }
                else
                {
                    var dataNoti = await _notificationService.GetNotiList(0);
                    if (dataNoti != null && dataNoti.Any())
                    {
                        realm.Write(() => dataNoti.ForEach(x => realm.Add(x, false)));
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns stored notifications, newest first by ScheduleDateTmp. When Realm is empty, the
        /// list from GetNotiList(0) is returned as is, without being stored, or null if that list
        /// is empty.
        /// </summary>
        public async Task<List<NotiModelExtension>> GetAllNotifycation()
        {
            try
            {
                Realm realm = _getInstance();
                var items = realm.All<NotiModelExtension>();
                if (!items.Any())
                {
                    var checkSendTime90 = DateTime.Today - TimeSpan.FromDays(_timeCache);
                    var dataNoti = await _notificationService.GetNotiList(0);
                    if (dataNoti != null && dataNoti.Any())
                    {
                        return dataNoti.ToList();
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return items.ToList().OrderByDescending(x => x.ScheduleDateTmp).ToList();
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                return null;
            }

        }

        /// <summary>
        /// Removes every NotiModelExtension in one write. Returns true on success, or false after a
        /// tracked exception.
        /// </summary>
        public Task<bool> DeleteCacheNotification()
        {
            try
            {
                using (Realm realm = _getInstance())
                {
                    realm.Write(() =>
                    {
                        realm.RemoveAll<NotiModelExtension>();
                    });
                    return Task.FromResult(true);
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// The cutoff is today minus _timeCache days: with 15, anything scheduled before midnight
        /// 15 days ago counts as old. Finding at least one old entry starts the removal loop below,
        /// inside an explicit transaction that is committed before the method returns true.
        /// </summary>
        public Task<bool> CheckDateSendNotification()
        {
            try
            {
                using Realm realm = _getInstance();
                var checkSendTime90 = DateTime.Today - TimeSpan.FromDays(_timeCache);
                var items = realm.All<NotiModelExtension>();
                if (items != null && items.Any())
                {
                    var dataCheckRemove = items.ToList().Where(x => x.ScheduleDateTmp < checkSendTime90);
                    if (dataCheckRemove != null && dataCheckRemove.Any())
                    {
                        using var transaction = realm.BeginWrite();
                        items.ForEach(x =>
                        {
                            realm.Remove(x);
                        });
                        transaction.Commit();
                    }
                }
                return Task.FromResult(true);
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// Sets ReadStatus to "1" on each given notification inside one write transaction on a
        /// newly opened Realm. Null or empty input does nothing, and errors are tracked rather than
        /// rethrown.
        /// </summary>
        public async Task UpdateStatusNotification(IEnumerable<NotiModelExtension> dataNoti)
        {
            try
            {
                if (dataNoti != null && dataNoti.Any())
                {
                    using var realm = _getInstance();
                    using var transaction = realm.BeginWrite();
                    dataNoti.ForEach(x =>
                    {
                        x.ReadStatus = "1";
                    });
                    transaction.Commit();
                }
                
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }

        #endregion
    }
}
