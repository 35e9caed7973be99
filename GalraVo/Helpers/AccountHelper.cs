/*
 * Caches product permissions from the account service and looks up one product's status. GetValue
 * loads the cache through SetValue when the cache is null or empty. It then returns the first
 * matching status, or "-1" when nothing matches or any step throws.
 */
using GalraVo.Models.Dto;
using GalraVo.Models.Notification;
using GalraVo.Models.StockGatewayModel;
using GalraVo.Services.Account;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Prism.Ioc;
using IAccountService = GalraVo.Services.Account.IAccountService;
using Xamarin.Forms;
using Prism;

namespace GalraVo.Helpers
{
    public class AccountHelper
    {
        public static AccountHelper _account;

        private IEnumerable<ProductInfo> _listPermission;

        /// <summary>
        /// Creates the shared instance on the first call and returns that same object on every
        /// later call.
        /// </summary>
        public static AccountHelper Instance()
        {
            if (_account == null)
            {
                _account = new AccountHelper();
            }
            return _account;
        }
        public async Task<string> GetValue(string product)
        {

            try
            {
                // An empty service result counts as not loaded, so it is fetched again on every
                // lookup.
                if (_listPermission == null || !_listPermission.Any())
                {
                    await SetValue();
                }
                var value = _listPermission.Where(e => e.product == product).FirstOrDefault();
                if (value != null)
                    return value.status;
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
            return "-1";
        }

        /// <summary>
        /// Clears the cache before loading. If Application.Current is not App, the cache stays
        /// null, the query in GetValue then throws, and its catch returns "-1".
        /// </summary>
        public async Task SetValue()
        {
            ClearData();
            var app = Application.Current as App;
            if (app != null)
            {
                IAccountService account = app.Container.Resolve<IAccountService>();

                IEnumerable<ProductInfo> _products = await Task.Run(async () => { return await account.Check_ProductRegister(); });

                _listPermission = _products;
            }
        }

        public void ClearData()
        {
            _listPermission = null;
        }
    }
}
