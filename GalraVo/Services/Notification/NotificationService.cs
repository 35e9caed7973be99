using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalraVo.Configurations;
using GalraVo.DependencyServices;
using GalraVo.Models;
using GalraVo.Models.Notification;
using GalraVo.Services.RequestProvider;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalraVo.Services.Notification
{
    /// <summary>
    /// Wraps the notification endpoints of the stock gateway: unread count, latest list, one
    /// notification's detail, device registration and status update. Each method builds a
    /// RequestParameter list, calls the injected IRequestProvider on a path under the controller
    /// name read from StockGatewaySettings in the constructor, and unwraps the response's Data. A
    /// null response or missing Data usually yields null, while exceptions are rethrown to the
    /// caller.
    /// </summary>
    public class NotificationService : INotificationService
    {
        private readonly IRequestProvider _request;
        private readonly string _controller;

        public NotificationService(IRequestProvider request)
        {
            _request = request;
            // The controller prefix is read once, so a later change to the settings does not
            // affect an existing instance.
            _controller = StockGatewaySettings.Instance.Controllers.Notification;
        }

        public async Task<NotiResponseModel> GetCountNoti()
        {
            try
            {
                var pars = new List<RequestParameter>()
                {
                    new RequestParameter("app_name", "ALL")
                };
                // Returns null when either the response or its Data is null.
                var responseApi = await _request.GetAsync<NotiResponseModel>(_controller + "/unread/count", pars);
                if (responseApi?.Data != null) return responseApi.Data;
            }
            catch (Exception e)
            {
                throw;
            }

            return null;
        }

        /// <summary>
        /// maxScheduleDate is sent unchanged as the schedule query parameter, alongside the same
        /// app_name value ALL used for the unread count.
        /// </summary>
        public async Task<IEnumerable<NotiModelExtension>> GetNotiList(long maxScheduleDate)
        {
            try
            {
                var pars = new List<RequestParameter>()
                {
                    new RequestParameter("app_name", "ALL"),
                    new RequestParameter("schedule", maxScheduleDate)
                };
                var responseApi = await _request.GetAsync<NotiModelTable>(_controller + "/lastest", pars);
                // Returns the Table collection from Data, which can itself be null; a missing
                // response or Data gives null.
                if (responseApi != null && responseApi.Data != null) return responseApi.Data.Table;
            }
            catch (Exception e)
            {
                throw;
            }

            return null;
        }

        public async Task<NotiDetailModel> GetNotiDetail(int idnoti)
        {
            try
            {
                var pars = new List<RequestParameter>()
                {
                    new RequestParameter("id_noti", idnoti)
                };
                var responseApi = await _request.GetAsync<NotiDetailTable>(_controller + "/detail", pars);
                // Only the first row of the detail table is returned; an empty table gives null
                // through FirstOrDefault.
                if (responseApi != null && responseApi.Data != null && responseApi.Data.Table != null)
                    return responseApi.Data.Table.FirstOrDefault();
            }
            catch (Exception e)
            {
                throw;
            }

            return null;
        }

        public async Task<NotiResponseModel> UpdateDeviceID(string deviceID)
        {
            try
            {
                var platform = DeviceInfo.Platform.ToString();
                var model = DeviceInfo.Model;
                // The installed version comes from the platform implementation of
                // IHandleLastestVersion registered with DependencyService.
                var appVersion = DependencyService.Get<IHandleLastestVersion>().GetInstalledVersionNumber();

                // For example, platform Android, model Pixel, device id abc and version 1.2 give
                // "(Android; Pixel) deviceid: abc appversion:1.2", with no space after
                // appversion:.
                var userAgent = "(" + platform + "; " + model + ") " + $"deviceid: {deviceID} appversion:{appVersion}";
                var pars = new List<RequestParameter>()
                {
                    new RequestParameter("Deviceid", deviceID),
                    new RequestParameter("Useragent", userAgent),
                    new RequestParameter("Appname", "GALRAVO")
                };
                var responseApi = await _request.PostAsync<NotiResponseModel>(_controller + "/device/update", pars);
                // Unlike the GET methods, any non-null response returns its Data directly, even
                // when Data is null.
                if (responseApi != null) return responseApi.Data;
            }
            catch (Exception e)
            {
                throw;
            }

            return null;
        }

        /// <summary>
        /// listID defaults to "ALL" and is sent as the IdNoti form value exactly as passed, so a
        /// caller targeting specific notifications supplies them in one string.
        /// </summary>
        public async Task<NotiResponseModel> UpdateNotiStatus(string listID = "ALL")
        {
            try
            {
                var pars = new List<RequestParameter>()
                {
                    new RequestParameter("IdNoti", listID),
                };
                var responseApi = await _request.PostAsync<NotiResponseModel>(_controller + "/update", pars);
                if (responseApi != null) return responseApi.Data;
            }
            catch (Exception e)
            {
                throw;
            }

            return null;
        }
    }
}
