/*
 * Fetches the current time from a remote endpoint through the injected REST provider, and falls
 * back to the device clock when that request, its response or its parsing fails.
 */
using System;
using System.Threading.Tasks;
using GalraVo.Models.DateTimes;
using GalraVo.Helpers;
using GalraVo.Services.RestApiService;
using GalraVo.Configurations;
using GalraVo.Models;

namespace GalraVo.Services.DateTimes
{
    public class DateTimeService : IDateTimeService
    {
        private IRestSharpProvider _restSharpProvider;
        public DateTimeService(IRestSharpProvider restSharpProvider)
        {
            _restSharpProvider = restSharpProvider;
        }
        public async Task<DateTime> VietNameDateTime()
        {
            try
            {
                // Any exception from the request or parsing is swallowed, so the method always
                // returns a value.
                var responseApi = await _restSharpProvider.Get<ResponseModel<DateTimeModel>>(AppSettings.UrlDateTimeNow, null);
                if (responseApi != null)
                {
                    var dateNow = responseApi?.Data;
                    // A null response, a null Data, a missing TimeNow or a string that
                    // DateTime.TryParse rejects all fall through to the local-clock fallback.
                    if (dateNow?.TimeNow != null && DateTime.TryParse(dateNow.TimeNow, out var result))
                        return result;
                }
            }
            catch (Exception)
            {
            }
            // Fallback: the local DateTime.Now passed through DateHelper.ConvertTimeToUtc.
            return DateHelper.ConvertTimeToUtc(DateTime.Now);
        }
    }
}
