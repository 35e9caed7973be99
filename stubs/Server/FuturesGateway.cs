// Stands in for the broker's futures gateway (futures-gateway.example/fg): reference tables, orders, order templates, reports, money transfers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using static ServerStub.Http;

namespace ServerStub
{
    public static class FuturesGateway
    {
        static readonly Dictionary<string, string> StatusVn = new()
        {
            ["ACCEPTED"] = "Chờ khớp", ["MODIFIED"] = "Đã sửa", ["PENDING"] = "Chờ kích hoạt", ["TRADED"] = "Đã khớp",
            ["CANCELLED"] = "Đã hủy", ["REJECTED"] = "Bị từ chối", ["EXPIRED"] = "Hết hiệu lực"
        };
        static readonly string[] MarginStates = { "An toàn", "Cảnh báo 1", "Cảnh báo 2", "Cảnh báo 3", "Xử lý" };
        static readonly string[] TransferStates = { "", "Chờ duyệt", "Đã duyệt", "Đã hủy" };
        static readonly string[] DateFormats = { "dd/MM/yyyy", "d/M/yyyy", "dd-MM-yyyy", "d-M-yyyy", "dd.MM.yyyy", "yyyy-MM-dd" };

        public static void Map(WebApplication app, State st)
        {
            var v1 = new Gateway(app, st, "/futures-gateway.example/fg/api/gateway/v1");
            var v2 = new Gateway(app, st, "/futures-gateway.example/fg/api/gateway/v2");

            // ---- cache: reference tables (no session needed) ----
            v1.Get("cache/stock_info", c => Env(0, new
            {
                Table = c.St.Data.Contracts.Select(k => new
                {
                    StockCode = k.Code, RefPrice = k.Ref, CeilPrice = k.Ceiling, FloorPrice = k.Floor, PriceUnit = k.Unit, Limit = (double)k.Limit,
                    TableSession = c.St.Phase
                })
            }), auth: false);

            v1.Get("cache/error_code", c => Env(0, new
            {
                Table = c.St.Data.Errors.Select(e => new { ErrorId = (long)e.Id, ErrorMessageVn = e.Vn, ErrorMessageEn = e.En, Aholder = "" })
            }), auth: false);

            // ---- form: orders ----
            v1.Post("form/order/{transType}", c =>
            {
                if (!Own(c, c["ClientCode"])) return c.Result(111);
                var (code, o) = c.St.Place(c.A, c.Route("transType"), c["StockCode"], c["Quantity"], c["Price"], c["PriceType"]);
                return c.Result(code, o?.TranId, "OK");
            });
            v1.Put("form/order/{id}", c =>
            {
                var code = c.St.Modify(c.A, Id(c.Route("id")), c["Quantity"], c["Price"]);
                return c.Result(code, code == 0 ? c.Route("id") : null, "OK");
            });
            v1.Delete("form/order/{id}", c =>
            {
                var code = c.St.Cancel(c.A, Id(c.Route("id")));
                return c.Result(code, code == 0 ? c.Route("id") : null, "OK");
            });
            v1.Post("form/order_condition", c =>
            {
                if (!Own(c, c["ClientCode"])) return c.Result(111);
                var (code, o) = c.St.PlaceConditional(c.A, c["buysell"], c["StockCode"], c["Quantity"], D(c["Price"]), D(c["PriceCondition"]), c["PriceType"],
                    c["ConditionPriceType"], D(c["Slide"]), D(c["PriceAdjust"]), D(c["Stoploss"]), D(c["takeprofit"]));
                return c.Result(code, o?.TranId.ToString(CultureInfo.InvariantCulture), "OK");
            });
            v1.Delete("form/order_condition", c =>
            {
                if (!Own(c, c["ClientCode"])) return c.Result(111);
                var code = c.St.CancelConditional(c.A, Id(c["TranID"]));
                return c.Result(code, code == 0 ? c["TranID"] : null, "OK");
            });

            // ---- order templates (Data is a bare array) ----
            v2.Get("ordertemplate/setup", c => Env(0, c.A.Templates.Select(t => new
            {
                t.Symbol, c.A.ClientCode, t.OrderType, Quantity = t.Qty, t.Price, t.ProfitNo, t.LossNo, Spread = t.VarNo, Col7 = "", Col8 = "", Col9 = "", t.Score, ErrorCode = 0L
            }).ToList()));
            v2.Post("ordertemplate/setup", c =>
            {
                var t = new Template { OrderType = c["OrderType"], Symbol = c["Symbol"], Qty = c["Qty"], Price = c["Price"], ProfitNo = c["ProfitNo"], LossNo = c["LossNo"], VarNo = c["VarNo"] };
                var code = c.St.AddTemplate(c.A, t);
                return c.Result(code, code == 0 ? new { t.Score, ErrorCode = 0L } : null, "OK");
            });
            v2.Put("ordertemplate/setup", c =>
            {
                List<Template> given;
                try
                {
                    using var doc = JsonDocument.Parse(c[""] ?? "");
                    given = doc.RootElement.GetProperty("TemplateOrder").EnumerateArray().Select(e => new Template
                    {
                        Score = Id(Str(e, "Score")), OrderType = Str(e, "OrderType"), Symbol = Str(e, "Symbol"), Qty = Str(e, "Qty"), Price = Str(e, "Price"),
                        ProfitNo = Str(e, "ProfitNo"), LossNo = Str(e, "LossNo"), VarNo = Str(e, "VarNo")
                    }).ToList();
                }
                catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException)
                {
                    return c.Result(203, new { ErrorCode = 203L });
                }
                var code = c.St.ReorderTemplates(c.A, given);
                return c.Result(code, new { ErrorCode = (long)code }, "OK");
            });
            v2.Delete("ordertemplate/setup", c => c.Result(c.St.DeleteTemplate(c.A, Id(c["Score"])), null, "OK"));

            // ---- reports ----
            v1.Get("report/detail", c =>
            {
                var a = c.A;
                var codes = a.Positions.Select(p => p.Code).Concat(c.St.Orders.Where(o => o.Client == a.ClientCode && State.Working(o)).Select(o => o.Code)).Distinct();
                var rows = codes.Select(code =>
                {
                    var k = c.St.Contract(code);
                    var p = c.St.Pos(a, code);
                    var net = p?.Net ?? 0;
                    var working = c.St.Orders.Where(o => o.Client == a.ClientCode && o.Code == code && State.Working(o)).ToList();
                    return new
                    {
                        StockCode = code, OpenBuy = Math.Max(net, 0), OpenSell = Math.Max(-net, 0),
                        PendingBuy = working.Where(o => o.Side == "B").Sum(o => o.Remaining), PendingSell = working.Where(o => o.Side == "S").Sum(o => o.Remaining),
                        PriorClosePrice = k.Ref, VMLoss = Math.Round(p == null ? 0 : (k.Price - p.AvgPrice) * net * k.Multiplier)
                    };
                }).ToList();
                var state = c.St.MarginState(a);
                return Env(0, new { Table = new[] { new { StateCode = state, State = MarginStates[state] } }, Table1 = rows });
            });

            v1.Get("report/profit", c =>
            {
                var (from, to) = Range(c);
                var a = c.A;
                var today = c.St.Now().Date;
                var trades = c.St.Trades.Where(t => t.Client == a.ClientCode && t.Time.Date >= from && t.Time.Date <= to).ToList();
                var keys = trades.Select(t => (Date: t.Time.Date, t.Code)).ToList();
                if (today >= from && today <= to) keys.AddRange(a.Positions.Select(p => (today, p.Code)));
                var rows = keys.Distinct().OrderByDescending(x => x.Date).ThenBy(x => x.Code).Select(key =>
                {
                    var k = c.St.Contract(key.Code);
                    var ts = trades.Where(t => t.Time.Date == key.Date && t.Code == key.Code).ToList();
                    var buys = ts.Where(t => t.Side == "B").ToList();
                    var sells = ts.Where(t => t.Side == "S").ToList();
                    long net = key.Date == today ? c.St.Pos(a, key.Code)?.Net ?? 0 : 0;
                    var open = net - buys.Sum(t => t.Qty) + sells.Sum(t => t.Qty);
                    var p = c.St.Pos(a, key.Code);
                    var profit = ts.Sum(t => t.Realized) + (key.Date == today && p != null ? (k.Price - p.AvgPrice) * p.Net * k.Multiplier : 0);
                    return new
                    {
                        a.ClientCode, StockCode = key.Code, TradingDate = key.Date.ToString("dd/MM/yyyy", State.Inv),
                        OpenBuy = (double)Math.Max(open, 0), OpenSell = (double)Math.Max(-open, 0), PriorClosePrice = k.Ref,
                        IntradayBuy = (double)buys.Sum(t => t.Qty), IntradayBuyAvgPrice = Avg(buys), IntradaySell = (double)sells.Sum(t => t.Qty), IntradaySellAvgPrice = Avg(sells),
                        CloseBuy = (double)Math.Max(net, 0), CloseSell = (double)Math.Max(-net, 0), CloseBalance = (double)net,
                        ClosePrice = key.Date == today ? k.Price : ts.Last().Price,
                        Profit = Math.Round(profit), Profit2 = Math.Round(profit - ts.Sum(t => t.Fee + t.Tax))
                    };
                }).ToList();
                return Env(0, new { Table = rows });
            });

            v1.Get("report/client_activity_today", c =>
            {
                var today = c.St.Now().Date;
                var rows = Mine(c).Where(o => o.Time.Date == today && Wanted(c, o)).OrderByDescending(o => o.Time).ThenByDescending(o => o.TranId).Select(o => new
                {
                    StockCode = o.Code, BuySell = o.Side, Quantity = N(o.Qty), RemainingQty = N(State.IsOpen(o) ? o.Remaining : 0), TradeQty = N(o.Traded),
                    Price = PriceText(o), AvgPrice = State.F(o.AvgPrice), ConditionType = o.Cond, OrderType = o.PriceType, OrderType_Vn = o.PriceType,
                    OrderStatus = o.Status, OrderStatus_Vn = StatusVn[o.Status], Message_En = o.Message, Message_Vn = o.Message,
                    TradingAccount = "INTERNET", TradingAccount_Vn = "Internet", OrderTime = o.Time.ToString("HH:mm:ss", State.Inv), OrderId = N(o.OrderId), TranId = N(o.TranId)
                }).ToList();
                return Env(0, new { Table = rows });
            });

            v1.Get("report/trade_result", c =>
            {
                var today = c.St.Now().Date;
                var rows = c.St.Trades.Where(t => t.Client == c.A.ClientCode && t.Time.Date == today && Symbol(c, t.Code)).OrderByDescending(t => t.TradeId).Select(t => new
                {
                    StockCode = t.Code, BuySell = t.Side, Qty = N(t.Qty), Price = State.F(t.Price), OrderId = N(t.OrderId),
                    TotalVal = N((long)Math.Round(t.Qty * t.Price * c.St.Contract(t.Code).Multiplier)), OrderNumber = N(t.TranId), TradeNumber = N(t.TradeId),
                    TradeTime = t.Time.ToString("HH:mm:ss", State.Inv)
                }).ToList();
                return Env(0, new { Table = rows });
            });

            v1.Get("report/trade_log", c =>
            {
                var (from, to) = Range(c);
                var rows = c.St.Trades.Where(t => t.Client == c.A.ClientCode && t.Time.Date >= from && t.Time.Date <= to && Symbol(c, t.Code) && Side(c, t.Side))
                    .OrderByDescending(t => t.TradeId).Select(t => new
                    {
                        TradeDate = t.Time.ToString("dd/MM/yyyy", State.Inv), TradeTime = t.Time.ToString("HH:mm:ss", State.Inv), StockCode = t.Code, BuySell = t.Side,
                        Quantity = N(t.Qty), Price = State.F(t.Price), Fee = N(t.Fee), Tax = N(t.Tax), OrderId = N(t.OrderId), TradeNumber = N(t.TradeId)
                    }).ToList();
                return Env(0, new { Table = rows });
            });

            v1.Get("report/client_activity_range", c =>
            {
                var (from, to) = Range(c);
                var rows = Mine(c).Where(o => o.Time.Date >= from && o.Time.Date <= to && Wanted(c, o)).OrderByDescending(o => o.TranId).Select(o => new
                {
                    DateTime = o.Time.ToString("dd/MM/yyyy HH:mm:ss", State.Inv),
                    OrderDate = o.Time.ToString("dd/MM/yyyy", State.Inv), OrderTime = o.Time.ToString("HH:mm:ss", State.Inv), StockCode = o.Code, BuySell = o.Side,
                    Quantity = N(o.Qty), Price = PriceText(o), TradeQty = N(o.Traded), AvgPrice = State.F(o.AvgPrice), TakeprofitPrice = State.F(o.TakeProfit),
                    ConditionPrice = State.F(o.CondPrice), Spread = State.F(o.Slide), AdjustedPrice = State.F(o.Adjust), OrderType = o.PriceType, ConditionType = o.Cond,
                    OrderStatus = o.Status, OrderStatus_Vn = StatusVn[o.Status], OrderId = N(o.OrderId), TranId = N(o.TranId)
                }).ToList();
                return Env(0, new { Table = rows });
            });

            v1.Get("report/curr_margin", c => Env(0, new
            {
                ListAssets = new[] { Assets(c) },
                ListSymbols = c.St.Data.Contracts.Select(k => MaxRow(c, k)).ToList()
            }));

            v1.Get("report/cash", c => Env(0, new { Table = new[] { Assets(c) } }));

            v1.Get("report/order_position", c => Env(0, new
            {
                Table = c.St.Data.Contracts.Where(k => string.IsNullOrEmpty(c["symbol"]) || k.Code.Equals(c["symbol"], StringComparison.OrdinalIgnoreCase)).Select(k => MaxRow(c, k)).ToList()
            }));

            v1.Get("report/client_activity", c => Env(0, new
            {
                Table = Mine(c).Where(State.IsOpen).Where(o => Symbol(c, o.Code)).OrderByDescending(o => o.Time).ThenByDescending(o => o.TranId).Select(Pending).ToList(),
                Table1 = new[] { new { NewData = "1" } }
            }));

            v1.Get("report/client_activity_auto", c =>
            {
                var fresh = c.St.NewData(c.S, c["login"] == "1");
                return Env(0, new
                {
                    Table = Mine(c).Where(State.IsOpen).Where(o => Symbol(c, o.Code)).OrderByDescending(o => o.Time).ThenByDescending(o => o.TranId).Select(Pending).ToList(),
                    Table1 = new[] { new { NewData = fresh ? "1" : "0" } }
                });
            });

            v1.Get("report/client_activity_detail", c =>
            {
                var tran = Id(c["tran_id"]);
                var order = Id(c["order_id"]);
                var rows = Mine(c).Where(o => tran != 0 ? o.TranId == tran : o.OrderId == order && order != 0).Select(o => new
                {
                    ASTOCKCODE = o.Code, ABUYSELL = o.Side, AREMAININGQTY = N(o.Remaining), APRICE = PriceText(o), ATRANID = N(o.TranId),
                    ADATETIME = o.Time.ToString("dd/MM/yyyy HH:mm:ss", State.Inv), AADJPRICE = State.F(o.Adjust), ACONDITIONTYPE = o.Cond,
                    ACONDID = o.Cond == null ? "" : N(o.TranId), ATAKEPROFIT = State.F(o.TakeProfit), ACONDITIONPRICE = State.F(o.CondPrice), TRANID = N(o.TranId),
                    AORDERSTATUS = o.Status, AORDERSTATUS_VN = StatusVn[o.Status], APRICETYPE = o.PriceType
                }).ToList();
                return Env(0, new { Table = rows });
            });

            // ---- money transfers ----
            v1.Get("transfer/maxmargin", c => Env(0, new
            {
                c.A.ClientCode, DFPTS4P = c.St.MaxTransfer(c.A, "2"), DFPTS4W = c.St.MaxTransfer(c.A, "3"), DVSD4W = c.St.MaxTransfer(c.A, "4"),
                DVSD = c.A.Cash.Vsd, ErrorCode = 0L, ErrorMess = ""
            }));

            v1.Get("transfer/cash", c => Env(0, new
            {
                Table = new[]
                {
                    new
                    {
                        ACLIENTCODE = c.A.ClientCode, ACASHDEPOSITED = c.A.Cash.Stock, ACASHADVANCE = 0L, AADHOCCASH = 0L, AMARGINPRO = 0L, ACASHTRADING = c.A.Cash.Stock,
                        ACASHMARGIN = 0L, ACASHUSED = 0L, ACASHFEE = Math.Max(0, c.St.TransferFee("1")), ACASHTRANSFER = 0L, TIENMAT = c.A.Cash.Stock,
                        AVAIL_TRADINGCASH = c.A.Cash.Stock, AVAIL_STOCKVAL = 0L, AVAIL_TRANSFER = c.St.MaxTransfer(c.A, "1"), REMAININGQUOTA = 0L, AVAIL_PLK = 0L
                    }
                }
            }));

            v1.Post("transfer/fee", c =>
            {
                var fee = c.St.TransferFee(c["TranType"]);
                return fee < 0 ? c.Result(304) : Env(0, fee.ToString(CultureInfo.InvariantCulture));
            });

            v1.Post("transfer/order", c =>
            {
                long.TryParse(c["QTY"], out var amount);
                var (code, t) = c.St.AddTransfer(c.A, c["ProductType"], amount, c["TransInfo"]);
                return c.Result(code, t == null ? null : new { TranID = N(t.TranId) }, "OK");
            });

            v1.Get("transfer/order", c =>
            {
                var (from, to) = Range(c);
                var rows = c.St.Transfers.Where(t => t.Client == c.A.ClientCode && t.Time.Date >= from && t.Time.Date <= to).OrderByDescending(t => t.TranId).Select(t => new
                {
                    TranID = N(t.TranId), TransTime = t.Time.ToString("dd/MM/yyyy HH:mm:ss", State.Inv), TransType = t.Type, Qty = N(t.Amount),
                    Status = TransferStates[t.Stt], TransStt = t.Stt.ToString(CultureInfo.InvariantCulture), Fee = N(t.Fee), TransInfo = t.Info
                }).ToList();
                return Env(0, new { Table = rows });
            });

            v1.Delete("transfer/order", c => c.Result(c.St.CancelTransfer(c.A, Id(c["TranID"])), null, "OK"));
        }

        // ---- helpers ----
        static string N(long n) => n.ToString(CultureInfo.InvariantCulture);
        static double D(string s) => State.Num(s) is var d && double.IsNaN(d) ? 0 : d;
        static long Id(string s) => (long)D(s);
        static string Str(JsonElement e, string name) => e.TryGetProperty(name, out var v) ? v.ValueKind == JsonValueKind.String ? v.GetString() : v.ToString() : null;
        static bool Own(Call c, string clientCode) => string.IsNullOrEmpty(clientCode) || clientCode.Equals(c.A.ClientCode, StringComparison.OrdinalIgnoreCase);
        static IEnumerable<Order> Mine(Call c) => c.St.Orders.Where(o => o.Client == c.A.ClientCode);
        static string PriceText(Order o) => o.PriceType == "LO" ? State.F(o.Price) : o.PriceType;
        static double Avg(List<Trade> ts) => ts.Count == 0 ? 0 : Math.Round(ts.Sum(t => t.Qty * t.Price) / ts.Sum(t => t.Qty), 4);
        static bool Symbol(Call c, string code) => c["symbol"] is not { Length: > 0 } s || s == "ALL" || s.Equals(code, StringComparison.OrdinalIgnoreCase);
        static bool Side(Call c, string side) => c["buy_sell"] is not { Length: > 0 } s || s == "ALL" || s == side;

        /// <summary>The order_status list (comma-separated), the symbol and the side the report asks for.</summary>
        static bool Wanted(Call c, Order o) =>
            (c["order_status"] is not { Length: > 0 } list || list.Split(',').Select(x => x.Trim()).Contains(o.Status)) && Symbol(c, o.Code) && Side(c, o.Side);

        static (DateTime From, DateTime To) Range(Call c)
        {
            DateTime Parse(string s) => DateTime.TryParseExact(s?.Trim(), DateFormats, State.Inv, DateTimeStyles.None, out var d) ? d.Date : c.St.Now().Date;
            return (Parse(c["from_date"]), Parse(c["to_date"]));
        }

        static object Pending(Order o) => new
        {
            AORDERID = N(o.OrderId), ASTOCKCODE = o.Code, ABUYSELL = o.Side, AREMAININGQTY = N(o.Remaining), APRICE = PriceText(o), ATRANID = N(o.TranId),
            ADATETIME = o.Time.ToString("dd/MM/yyyy HH:mm:ss", State.Inv), AADJPRICE = State.F(o.Adjust), ACONDITIONTYPE = o.Cond, APRICETYPE = o.PriceType,
            TRANID = N(o.TranId), AORDERSTATUS = o.Status
        };

        /// <summary>The money bar: the futures account's cash, the VSD deposit, the open positions' profit or loss.</summary>
        static object Assets(Call c) => new
        {
            Dfpts = N(c.A.Cash.Deriv), Dvsd = N(c.A.Cash.Vsd), ProfitLossPos = N((long)Math.Round(c.St.Unrealized(c.A))), ClientCode = c.A.ClientCode
        };

        static object MaxRow(Call c, Contract k) => new { Symbol = k.Code, MaxBuyQty = N(c.St.MaxQty(c.A, k, "B")), MaxSellQty = N(c.St.MaxQty(c.A, k, "S")) };
    }
}
