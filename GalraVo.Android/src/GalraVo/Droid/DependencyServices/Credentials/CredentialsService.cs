using System;
using System.Globalization;
using Android.Content;
using GalraVo.Configurations;
using GalraVo.DependencyServices;
using GalraVo.Droid.DependencyServices.Credentials;
using AccountProvider = global::com.fennevo.welvivel.AccountProvider;
using AccountConstants = GalraVo.Configurations.AppConstants.AccountConstants;
using TradingConstants = GalraVo.Configurations.AppConstants.TradingConstants;
using Uri = global::Android.Net.Uri;

[assembly: Xamarin.Forms.Dependency(typeof(CredentialsService))]

namespace GalraVo.Droid.DependencyServices.Credentials
{
    /// <summary>
    /// Keeps the credentials as key/value rows (<c>keyname</c>, <c>valuedb</c>) of the app's
    /// <see cref="AccountProvider"/>, through the application's content resolver, so the companion
    /// trading app can read them too. Flags are kept as "True"/"False".
    /// </summary>
    public class CredentialsService : ICredentialsService
    {
        private const string KeyColumn = "keyname";
        private const string ValueColumn = "valuedb";

        /// <summary>Heartbeat of this (futures) app, and of the companion trading app.</summary>
        private static string StatusThisApp => AccountConstants.StatusApp + "Fu";
        private static string StatusOtherApp => AccountConstants.StatusApp + "Tra";

        /// <summary>The other app is taken as running while its heartbeat (every 2 s) is this fresh.</summary>
        private const int HeartbeatFreshMilliseconds = 6000;
        private const int MillisecondsPerDay = 24 * 3600 * 1000;

        private static ContentResolver Resolver => global::Android.App.Application.Context.ContentResolver;

        // Notifications exchanged with the companion app: "type+expiryTicks+dateTicks+url".

        /// <summary>Leaves a notification for the companion trading app to open.</summary>
        public void SaveNotiTra(string typeNoti) => Save(TradingConstants.TypeNotiTra, typeNoti);

        /// <summary>The notification the companion app left for this app, or null.</summary>
        public string GetNotiFu() => Get(TradingConstants.TypeNotiFu);

        public void DeleteNotiFu() => Delete(TradingConstants.TypeNotiFu);

        // Session and user.

        public void SaveSessionToken(string token) => Save(AccountConstants.SessionToken, token);

        public string GetSessionToken() => Get(AccountConstants.SessionToken);

        public void DeleteSessionToken() => Delete(AccountConstants.SessionToken);

        public bool CheckTokenExists() => !string.IsNullOrEmpty(GetSessionToken());

        public void SaveJwtToken(string jwt) => Save(AccountConstants.Jwt, jwt);

        public string GetJwtToken() => Get(AccountConstants.Jwt);

        public void SaveClientCode(string clientCode) => Save(AccountConstants.ClientCode, clientCode);

        public string GetClientCode() => Get(AccountConstants.ClientCode);

        public void SaveClientName(string clientName) => Save(AccountConstants.NameAccount, clientName);

        public string GetClientName() => Get(AccountConstants.NameAccount);

        public void SavePassWord(string password) => Save(AccountConstants.Password, password);

        public string GetPassWord() => Get(AccountConstants.Password);

        public void SaveRemember(bool isRemember) => Save(AccountConstants.RememberLogin, isRemember.ToString());

        public bool GetRemember() => bool.TryParse(Get(AccountConstants.RememberLogin), out var remember) && remember;

        /// <summary>Removes everything kept for the user and the session (not the language, the heartbeats or the notifications).</summary>
        public void DeleteData()
        {
            foreach (var key in new[]
                     {
                         AccountConstants.SessionToken, AccountConstants.Jwt, AccountConstants.ClientCode,
                         AccountConstants.NameAccount, AccountConstants.Password, AccountConstants.RememberLogin,
                     })
                Delete(key);
        }

        /// <summary>Removes the session (session token and JWT), so the companion app no longer finds one live; called on logout.</summary>
        public void DeleteDatacheckSession()
        {
            Delete(AccountConstants.SessionToken);
            Delete(AccountConstants.Jwt);
        }

        // Language: the flag is true for Vietnamese, false for English.

        public void SaveLanguage(bool isLanguage) => Save(AccountConstants.Language, isLanguage.ToString());

        /// <summary>A <see cref="LanguageEnum"/> value, or 0 when no language was saved.</summary>
        public int GetLanguage()
        {
            if (!bool.TryParse(Get(AccountConstants.Language), out var isVietnamese))
                return 0;
            return (int)(isVietnamese ? LanguageEnum.Vietnamese : LanguageEnum.English);
        }

        // Heartbeat: the time of day in milliseconds, written every 2 s by TimeRunHelpers.

        public void SaveStatusApp(string time) => Save(StatusThisApp, time);

        public void UpDateStatusApp(string time) => Save(StatusThisApp, time);

        public void DeleteStatusApp() => Delete(StatusThisApp);

        /// <summary>True while the companion app's heartbeat is fresh (a few seconds old at most).</summary>
        public bool GetStatusOtherApp()
        {
            if (!int.TryParse(Get(StatusOtherApp), NumberStyles.Integer, CultureInfo.InvariantCulture, out var beat))
                return false;
            var now = DateTime.Now;
            var nowMs = (int)now.TimeOfDay.TotalMilliseconds;
            var age = ((nowMs - beat) % MillisecondsPerDay + MillisecondsPerDay) % MillisecondsPerDay; // across midnight too
            return age <= HeartbeatFreshMilliseconds || MillisecondsPerDay - age <= 1000; // a beat slightly ahead of this clock
        }

        // The provider's rows.

        /// <summary>Updates the key's row, or inserts it when there is none.</summary>
        private static void Save(string key, string value)
        {
            var values = new ContentValues();
            values.Put(ValueColumn, value);
            if (Resolver.Update(AccountProvider.CONTENT_URI, values, KeyColumn + " = ?", new[] { key }) > 0)
                return;
            values.Put(KeyColumn, key);
            Resolver.Insert(AccountProvider.CONTENT_URI, values);
        }

        /// <summary>The value kept under the key, or null.</summary>
        private static string Get(string key)
        {
            using (var cursor = Resolver.Query(Uri.WithAppendedPath(AccountProvider.CONTENT_URI, key), null, null, null, null))
            {
                if (cursor == null || !cursor.MoveToFirst())
                    return null;
                return cursor.GetString(cursor.GetColumnIndexOrThrow(ValueColumn));
            }
        }

        private static void Delete(string key) =>
            Resolver.Delete(AccountProvider.CONTENT_URI, KeyColumn + " = ?", new[] { key });
    }
}
