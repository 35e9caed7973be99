// Stands in for the broker's stock gateway (stock-gateway.example/sg/api/gateway/v1): login and sessions, passwords, notifications, versions, the maintenance notice.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using static ServerStub.Http;

namespace ServerStub
{
    public static class StockGateway
    {
        const string When = "yyyy-MM-ddTHH:mm:ss";

        public static void Map(WebApplication app, State st)
        {
            var g = new Gateway(app, st, "/stock-gateway.example/sg/api/gateway/v1");

            // ---- account ----
            g.Post("account/login", c =>
            {
                var (code, s) = c.St.Login(c["LoginName"], c["Password"]);
                if (code != 0)
                    return Env(code, new { ErrorCode = code, ErrorMessage = c.St.Message(code) }, c.St.Message(code));
                var a = s.Account;
                return Env(0, new
                {
                    a.ClientCode, ClientName = a.Name, s.Token, s.SessionToken, s.Jwt, ErrorCode = 0, ErrorMessage = "",
                    IsFirstLogin = a.FirstLogin, TradingPass1By1 = a.TradingPassEveryOrder ? 1 : 0, CheckPass2 = 0
                }, "OK");
            }, auth: false);

            g.Post("account/logout", c =>
            {
                c.St.Logout(c.S);
                return Env(0, new { c.A.ClientCode, ErrorCode = 0 }, "OK");
            });

            g.Post("account/check_session", c => Env(0, new
            {
                c.A.ClientCode, ClientName = c.A.Name, IsCheckSessionSuccess = c["SessionToken"] == c.S.SessionToken, IsRsaTokenTradingPassword = false,
                TradingPass1By1 = c.A.TradingPassEveryOrder ? 1 : 0, CheckPass2 = c.S.CheckPass2 ? 1 : 0
            }));

            // After an order went through: the trading password typed this session now counts for the rest of it.
            g.Post("account/change_check_pass2", c =>
            {
                c.S.CheckPass2 = c.S.TradingChecked;
                return Env(0, new { c.A.ClientCode, TradingPass1By1 = c.A.TradingPassEveryOrder ? 1 : 0, CheckPass2 = c.S.CheckPass2 ? 1 : 0 });
            });

            g.Post("account/validate_trading_password", c =>
            {
                var code = !string.Equals(c["ClientCode"], c.A.ClientCode, StringComparison.OrdinalIgnoreCase) ? 111
                    : c["TradingPassword"] != c.A.TradingPassword ? 3 : 0;
                if (code == 0) c.S.TradingChecked = true;
                return Env(code, new { c.A.ClientCode, CheckTradingPassword = code == 0 ? 1 : 0, ErrorCode = code, ErrorMessage = code == 0 ? "" : c.St.Message(code) },
                    code == 0 ? "OK" : c.St.Message(code));
            });

            g.Post("account/check_login_first", c =>
                Env(0, new { c.A.ClientCode, IsFirstLogin = c.A.FirstLogin, RsaToken = 0, Areason = 1 }));

            g.Post("account/ChangePassword1st", c =>
            {
                if (c["SessionToken"] != c.S.SessionToken)
                    return Env(-123456, null, "ACCESS_DENIED");
                var code = c.St.ChangePasswordFirst(c.S, c["OldPass"], c["NewPass"], c["OldTradePass"], c["NewTradePass"]);
                var done = c.English ? "The password was changed" : "Đổi mật khẩu thành công";
                return c.Result(code, new { c.A.ClientCode, ErrorCode = code, ErrorMessage = code == 0 ? "" : c.St.Message(code, c.English) }, done);
            });

            g.Get("open/permission", c => Env(0, new
            {
                Table = c.St.Data.Products.Select(p => new Dictionary<string, string> { ["PRODUCTTYPE"] = p.Key, ["STATUS"] = p.Value, ["product"] = p.Key, ["status"] = p.Value })
            }));

            // ---- Cache (the stock gateway's own copies) ----
            g.Get("Cache/stock_info/ezgateway", c =>
            {
                var code = c["code"];
                var rows = c.St.Data.Contracts.Where(k => string.IsNullOrEmpty(code) || k.Code.Equals(code, StringComparison.OrdinalIgnoreCase))
                    .Select(k => new { ASTOCKCODE = k.Code, ALASTPX = k.Price, AHIGHPX = k.High, ALOWPX = k.Low, ASTOCKDESC = "Hợp đồng tương lai " + k.Alias, AEXCHANGE = "HNX", ASTOCKTYPE = 6L })
                    .Concat(c.St.Data.Stocks.Where(s => string.IsNullOrEmpty(code) || s.Code.Equals(code, StringComparison.OrdinalIgnoreCase))
                        .Select(s => new { ASTOCKCODE = s.Code, ALASTPX = s.Price, AHIGHPX = s.High, ALOWPX = s.Low, ASTOCKDESC = s.Code, AEXCHANGE = s.Exchange, ASTOCKTYPE = 1L }));
                return Env(0, new { Table = rows });
            });

            g.Get("Cache/error_code/ezgateway", c => Env(0, new
            {
                Table = c.St.Data.Errors.Select(e => new { AID = (long)e.Id, AERRORCODE = (long)e.Id, AMESSAGEVN = e.Vn, AMESSAGEEN = e.En, AREMARKS = "" })
            }));

            // ---- notifications ----
            g.Get("notification/unread/count", c => Env(0, new
            {
                c.A.ClientCode, Appname = c["app_name"] ?? "ALL", ErrorCode = 0L, ErrorMess = "",
                CountOut = (long)c.St.Notices(c.A.ClientCode).Count(n => !c.St.IsRead(c.A.ClientCode, n.Id))
            }));

            // Everything scheduled strictly after `schedule` (epoch seconds of the schedule date as written; 0 = all), newest first.
            g.Get("notification/lastest", c =>
            {
                long.TryParse(c["schedule"], out var after);
                var rows = c.St.Notices(c.A.ClientCode).Where(n => State.Epoch(n.Schedule) > after).Select((n, i) => Row(c, n, i + 1));
                return Env(0, new { Table = rows.ToList() });
            });

            g.Get("notification/detail", c =>
            {
                int.TryParse(c["id_noti"], out var id);
                var rows = c.St.Notices(c.A.ClientCode).Where(n => n.Id == id).Select(n => new
                {
                    AID = n.Id, ATYPE = int.TryParse(n.Type, out var t) ? t : 0, ATITLE = n.Title, ACONTENT = n.Content, ASUBCONTENT = n.Content,
                    ATITLE_EN = n.TitleEn, ACONTENT_EN = n.ContentEn, ASUBCONTENT_EN = n.ContentEn, ASENTDATE = n.Schedule.ToString(When, State.Inv), ACREATEDATE = n.Schedule.ToString(When, State.Inv)
                });
                return Env(0, new { Table = rows.ToList() });
            });

            g.Post("notification/device/update", c =>
            {
                c.S.DeviceId = string.IsNullOrEmpty(c["Deviceid"]) ? null : c["Deviceid"];
                c.St.Log($"device of {c.A.ClientCode}: {c.S.DeviceId ?? "(none)"}");
                return Env(0, new { c.A.ClientCode, Deviceid = c.S.DeviceId ?? "", Appname = c["Appname"], Useragent = c["Useragent"], ErrorCode = 0L, ErrorMess = "" });
            });

            g.Post("notification/update", c =>
            {
                c.St.MarkRead(c.A.ClientCode, c["IdNoti"]);
                return Env(0, new { c.A.ClientCode, IdNoti = c["IdNoti"], ErrorCode = 0L, ErrorMess = "", CountOut = (long)c.St.Notices(c.A.ClientCode).Count(n => !c.St.IsRead(c.A.ClientCode, n.Id)) });
            });

            // ---- what the app reads before login ----
            g.Get("shovel/get", c => Env(0, Gateway.Notice(c.St)), auth: false, maintenance: false);

            g.Post("version", c =>
            {
                var type = c["ProductType"] ?? "MA_FA";
                return Env(0, c.St.Data.Versions.TryGetValue(type, out var v) ? v : c.St.Data.Versions.GetValueOrDefault("MA_FA", "1.0.0"));
            }, auth: false, maintenance: false);
        }

        static object Row(Call c, Notice n, int number) => new
        {
            AID = n.Id, ACLIENTCODE = n.Client, ATYPE = n.Type, ATITLE = n.Title, ACONTENT = n.Content, ASUBCONTENT = n.Content, AIMAGE = "", ASILENT = "0",
            AURL = n.Url ?? "", ACREATEDATE = n.Schedule.ToString(When, State.Inv), ASCHEDULEDATE = n.Schedule.ToString(When, State.Inv), ATARGETAPP = n.Type is "2000" or "2001" or "8000" or "9400" ? "TRADING" : "FUTURES", ASOURCE = "SYSTEM",
            ASENTDATE = n.Schedule.ToString(When, State.Inv), ANOTIFICATIONID = n.Id.ToString(), ASTATUSCODE = "1", ASTATUSDETAIL = "",
            AREADSTATUS = c.St.IsRead(c.A.ClientCode, n.Id) ? "1" : "0", ADATA = "", ATITLE_EN = n.TitleEn, ACONTENT_EN = n.ContentEn, ASUBCONTENT_EN = n.ContentEn,
            RNUM = number.ToString()
        };
    }
}
