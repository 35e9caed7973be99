// Stands in for the broker's public feeds (no token, raw JSON): futures prices, index snapshots, the live-price info feed, the chart code map, the clock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ServerStub
{
    public static class Feeds
    {
        public static void Map(WebApplication app, State st)
        {
            IResult Read(Func<object> f) { lock (st.Gate) return f() is { } o ? Http.Json(o) : Results.NotFound(); }
            string Q(HttpContext c, string k) => c.Request.Query[k].FirstOrDefault();

            // prices.example/hnx/data.ashx/?s=basket_ds | basic_ds | quote_ds&l=A,B,
            app.MapGet("/prices.example/hnx/data.ashx", (HttpContext c) => Read(() => Q(c, "s") switch
            {
                "basket_ds" => (object)new { Time = st.Now().ToString("HH:mm:ss", State.Inv), Data = new[] { new { HNXDSAll = string.Join(",", st.Data.Contracts.Select(k => k.Code)) } } },
                "basic_ds" => st.Data.Contracts.Select(k => new { Sy = k.Code, Ex = "HNX", Re = State.F(k.Ref), Ce = State.F(k.Ceiling), Fl = State.F(k.Floor) }).ToList(),
                "quote_ds" => Codes(Q(c, "l"), st).Select(k => new { StockCode = k.Code, Info = st.Info(k) }).ToList(),
                _ => null
            }));

            // gateway.example/{hsx|hnx}/data.ashx?s=index: flat dictionaries of strings; the HSX one carries STAT_ControlCode
            app.MapGet("/gateway.example/{market}/data.ashx", (HttpContext c, string market) => Read(() =>
            {
                if (Q(c, "s") != "index" || market is not ("hsx" or "hnx")) return null;
                var d = st.Data.Indexes.Where(i => i.Feed == market).SelectMany(State.Pairs).ToDictionary(p => p[0], p => p[1]);
                if (market == "hsx") d["STAT_ControlCode"] = st.Data.Market;
                return d;
            }));

            // gateway.fennevo.example/g5gliveprice/fennevo/?s=top_realtime&c=&type= | realtime_index_* | others_index&c=
            app.MapGet("/gateway.fennevo.example/g5gliveprice/fennevo", (HttpContext c) => Read(() =>
            {
                var s = Q(c, "s") ?? "";
                if (s == "top_realtime") return Top(st, Q(c, "c"), Q(c, "type"));
                if (s == "others_index")
                    return st.Data.Indexes.Where(i => Q(c, "c") switch { "1" => i.Feed == "hsx", "2" => i.Feed == "hnx" && i.Code != "UPCOM", "3" => i.Code == "UPCOM", _ => true }).Select(IndexDto).ToList();
                var code = s switch
                {
                    "realtime_index_ho" => "VNI", "realtime_index_up" => "UPCOM", "realtime_index_hnx30" => "HNX30",
                    "realtime_index_vni30" => "VN30", "realtime_index_ha" => "HNXINDEX", _ => null
                };
                return st.Data.Indexes.Where(i => i.Code == code).Select(IndexDto).ToList();
            }));

            app.MapGet("/chart.example/chart3api/getderivativescode", () => Read(() => new
            {
                Code = "0", Message = "", Data = new { Table = st.Data.Contracts.Select(k => new { StockCode = k.Code, DerivativesCode = k.Alias }).ToList() }
            }));

            foreach (var host in new[] { "trade.broker.example", "priceboard-dev.broker.example" })
                app.MapGet($"/{host}/sg/api/gateway/v1/check_time", () => Read(() =>
                {
                    var now = st.Now();
                    var offset = TimeZoneInfo.Local.GetUtcOffset(now);
                    return new
                    {
                        Code = 0, Message = "", Data = new
                        {
                            TimeNow = now.ToString("yyyy-MM-ddTHH:mm:ss", State.Inv), TimeUTC = now.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss", State.Inv),
                            TimeStamp = new DateTimeOffset(now).ToUnixTimeSeconds().ToString(State.Inv),
                            TimeZone = (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString(@"hh\:mm", State.Inv)
                        }
                    };
                }));

            // Declared by the app but not called: the market status feeds.
            app.MapGet("/futures-data.example/hnx/data.ashx", (HttpContext c) => Read(() =>
                Q(c, "s") == "cdt" ? new { STAT_ControlCode = st.Data.Market, Status = st.StatusText } : null));
            app.MapGet("/eztrade.fennevo.example/hsx/data.ashx", (HttpContext c) =>
            {
                lock (st.Gate) return Q(c, "s") == "ss_ho" ? Results.Text($"\"{st.Data.Market}\"", "text/plain") : Results.NotFound();
            });
        }

        /// <summary>The contracts named in a comma-separated list (all of them for an empty list).</summary>
        static IEnumerable<Contract> Codes(string list, State st)
        {
            var codes = (list ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            return codes.Length == 0 ? st.Data.Contracts : codes.Select(st.Contract).Where(k => k != null);
        }

        static object IndexDto(IndexRow i) => new
        {
            IndexCode = i.Code, IndexValue = State.F(i.Value), TotalQty = i.Qty.ToString(State.Inv), TotalValue = State.F(i.Val),
            Change = State.F(Math.Round(i.Value - i.Ref, 2)), ChangePercent = State.F(Math.Round((i.Value - i.Ref) / i.Ref * 100, 2)),
            CountInc = i.Up.ToString(State.Inv), CountEqual = i.Same.ToString(State.Inv), CountDown = i.Down.ToString(State.Inv)
        };

        /// <summary>c: 1 VNI (HSX), 2 HNX, 3 UPCOM, 4 VN30, 5 HNX30; type: 1 gainers, 2 losers, 3 most traded.</summary>
        static object Top(State st, string group, string type)
        {
            var stocks = st.Data.Stocks.Where(s => group switch
            {
                "2" => s.Exchange == "HNX", "3" => s.Exchange == "UPCOM", "4" => s.Groups.Contains("VN30"), "5" => s.Groups.Contains("HNX30"), _ => s.Exchange == "HSX"
            });
            stocks = type switch
            {
                "2" => stocks.Where(s => s.Price < s.Ref).OrderBy(s => s.Price / s.Ref),
                "3" => stocks.OrderByDescending(s => s.Qty),
                _ => stocks.Where(s => s.Price > s.Ref).OrderByDescending(s => s.Price / s.Ref)
            };
            return stocks.Take(10).Select(s =>
            {
                var band = s.Exchange switch { "HNX" => 0.10, "UPCOM" => 0.15, _ => 0.07 };
                return new Dictionary<string, string>
                {
                    ["sCode"] = s.Code, ["sCeiling"] = State.F(Math.Floor(s.Ref * (1 + band) * 100) / 100), ["sFloor"] = State.F(Math.Ceiling(s.Ref * (1 - band) * 100) / 100),
                    ["sRefercence"] = State.F(s.Ref), ["sOpen"] = State.F(s.Open), ["sClose"] = State.F(s.Price), ["sAverage"] = State.F(Math.Round((s.High + s.Low + s.Price) / 3, 2)),
                    ["sHighest"] = State.F(s.High), ["sLowest"] = State.F(s.Low), ["sChange"] = State.F(Math.Round(s.Price - s.Ref, 2)),
                    ["sChangePercent"] = State.F(Math.Round((s.Price - s.Ref) / s.Ref * 100, 2)), ["sTotalShares"] = s.Qty.ToString(State.Inv),
                    ["sTotalValue"] = ((long)Math.Round(s.Qty * s.Price * 1000)).ToString(State.Inv)
                };
            }).ToList();
        }
    }
}
