/*
 * Declares the account operations: signing in and out, checking a session token, reading account
 * data, validating and updating the trading password, and changing passwords on first login. Every
 * method is asynchronous, and the session-based calls take an optional userAgent that defaults to
 * an empty string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraVo.Models;
using GalraVo.Models.StockGatewayModel;

namespace GalraVo.Services.Account
{
    public interface IAccountService
    {
        Task<AccountInfo> LogIn(string loginName, string password, string userAgent = "");

        Task<AccountInfo> LogOut(string sessionToken, string userAgent = "");

        Task<IEnumerable<ProductInfo>> Check_ProductRegister();

        Task<bool> Check_Session(string sessionToken, string userAgent = "");

        Task<bool> CheckHavingToken(string sessionToken, string userAgent = "");
        Task<AccountInfo> CheckAccountInfo(string sessionToken, string userAgent = "");

        Task<AccountInfo> UpdateTradingPassOne(string sessionToken);

        Task<AccountInfo> ValidateTradingPassword(string clientCode, string tradingPassword);

        Task<AccountInfo> CheckLoginFirst(string ClientCode, string SesstionToken, string userAgent = "");

        /// <summary>
        /// Returns a ResponseModel wrapper around AccountInfo instead of a bare AccountInfo, unlike
        /// the other AccountInfo calls.
        /// </summary>
        Task<ResponseModel<AccountInfo>> ChangePasswordFirst(string loginName, string oldPass, string newPass, string oldTradePass, string newTradePass, string language, string sessionToken, string userAgent = "");
    }
}
