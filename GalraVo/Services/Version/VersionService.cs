/*
 * Fetches the published app version for the current platform from the stock gateway's Version
 * controller and opens the app store link. GetVersion posts a ProductType chosen by platform and
 * returns the response data as text. OpenStore hands the store link to the system launcher.
 */
using System;
using System.Collections.Generic;
using GalraVo.Configurations;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Helpers;
using GalraVo.Models;
using GalraVo.Services.RequestProvider;
using Xamarin.Essentials;

namespace GalraVo.Services.Version
{
    public class VersionService : IVersionService
    {
        private readonly IRequestProvider _request;
        private readonly string _controller;

        public VersionService(IRequestProvider requestProvider)
        {
            _request = requestProvider;
            _controller = StockGatewaySettings.Instance.Controllers.Version;
        }

        public async System.Threading.Tasks.Task<string> GetVersion(string platform)
        {
            try
            {
                var parameter = new List<RequestParameter>();

                // The comparison is exact and case-sensitive: only "iOS" picks the iOS source, and
                // any other value, including null, uses the Android source.
                if (platform == "iOS")
                    parameter.Add(new RequestParameter("ProductType", TradingConstants.TradingSource_iOS));
                else
                    parameter.Add(new RequestParameter("ProductType", TradingConstants.TradingSource_Android));

                // If the Version controller setting is null, the post goes to the API prefix
                // alone.
                var res = await _request.PostAsync<string>(_controller ?? "", parameter);
                if (res != null)
                {
                    // Data is returned as-is, so it can be null even when a response model came
                    // back.
                    return res.Data;
                }
                // "0" stands for no version both when the response is null and when an exception
                // is caught below.
                return "0";
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
                return "0";
            }
        }

        /// <summary>
        /// The launcher task is returned without being awaited or caught, so any failure to open
        /// the link reaches the caller.
        /// </summary>
        public System.Threading.Tasks.Task OpenStore()
        {
            return Launcher.OpenAsync(TradingConstants.UrlStore);
        }
    }
}
