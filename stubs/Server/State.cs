// Stands in for the broker's back office: the in-memory state (seeded from data.json) and the rules that change it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ServerStub
{
    // ---- what data.json holds (public fields: the seed is read with IncludeFields) ----
    public sealed class Seed
    {
        public List<Account> Accounts = new();
        public List<Contract> Contracts = new();
        public List<IndexRow> Indexes = new();
        public List<Stock> Stocks = new();
        public List<ErrorRow> Errors = new();
        public List<Notice> Notifications = new();
        public Dictionary<string, string> Versions = new(), Products = new();
        public Maintenance Maintenance = new();
        public string Market = "O";
        public Dictionary<string, long> TransferFees = new();
        public double TransferSeconds, TaxRate;
        public long FeePerContract;
    }

    public sealed class Account
    {
        public string ClientCode, Name, Password, TradingPassword;
        public bool FirstLogin, TradingPassEveryOrder;
        public Cash Cash = new();
        public List<Position> Positions = new();
        public List<Template> Templates = new();
    }

    /// <summary>Stock = the stock account (CKCS), Deriv = the broker's futures account, Vsd = margin deposited at VSD.</summary>
    public sealed class Cash { public long Stock, Deriv, Vsd; }

    /// <summary>Net &gt; 0 is long, &lt; 0 short.</summary>
    public sealed class Position { public string Code; public long Net; public double AvgPrice; }

    public sealed class Template { public long Score; public string OrderType, Symbol, Qty, Price, ProfitNo, LossNo, VarNo; }

    public sealed class Contract
    {
        public string Code, Alias, Maturity;
        public double Ref, Ceiling, Floor, Unit, Price, Open, High, Low, Multiplier, MarginRate;
        public long LastQty, TotalQty, OpenInterest, Limit;
        /// <summary>The best three levels, [price, quantity], best first.</summary>
        public double[][] Bids = Array.Empty<double[]>(), Asks = Array.Empty<double[]>();
    }

    public sealed class IndexRow
    {
        /// <summary>Feed is hsx or hnx; Key is the HNX feed's id (i41, i02 ...), the HSX feed uses Code.</summary>
        public string Code, Feed, Key;
        public double Ref, Value, Val;
        public long Qty;
        public int Up, Same, Down;
        [JsonIgnore] public string FeedKey => Key ?? Code;
    }

    public sealed class Stock
    {
        public string Code, Exchange;
        public List<string> Groups = new();
        public double Ref, Price, Open, High, Low;
        public long Qty;
    }

    public sealed class ErrorRow { public int Id; public string Vn, En; }

    public sealed class Notice
    {
        public int Id;
        public string Client = "ALL", Type = "1", Url, Title, TitleEn, Content, ContentEn;
        public double HoursAgo;
        [JsonIgnore] public DateTime Schedule;
    }

    public sealed class Maintenance { public bool On; public string DescVN, DescEN, ToTime, ToDate; }

    // ---- what happens at run time ----
    public sealed class Session
    {
        public string Token, SessionToken, Jwt, DeviceId;
        public Account Account;
        public bool TradingChecked, CheckPass2;
        public long Seen = -1;
    }

    public sealed class Order
    {
        public long TranId, OrderId, Qty, Remaining, Traded;
        public string Client, Code, Side, PriceType, Status, Message = "";
        public double Price, AvgPrice;
        public DateTime Time;
        // conditional orders only
        public string Cond;
        public double CondPrice, Slide, Adjust, StopLoss, TakeProfit;
    }

    public sealed class Trade
    {
        public long TradeId, TranId, OrderId, Qty, Fee, Tax;
        public string Client, Code, Side;
        public double Price, Realized;
        public DateTime Time;
    }

    public sealed class Transfer
    {
        public long TranId, Amount, Fee;
        public string Client, Type, Info;
        public DateTime Time, Due;
        /// <summary>1 waiting, 2 done, 3 cancelled.</summary>
        public int Stt = 1;
    }

    public sealed class State
    {
        public readonly object Gate = new();
        public Seed Data;
        public Func<DateTime> Now = () => DateTime.Now;
        public Action<string> Log = _ => { };
        /// <summary>(hub, argument of updateSS) whenever prices, indexes or the market status change.</summary>
        public event Action<string, object> Pushed;

        public readonly List<Order> Orders = new();
        public readonly List<Trade> Trades = new();
        public readonly List<Transfer> Transfers = new();
        readonly Dictionary<string, Session> _sessions = new();
        readonly HashSet<(string, int)> _read = new();
        readonly Dictionary<string, long> _changes = new();
        readonly Random _rnd = new();
        long _lastId = 1000;

        public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly string[] OpenStatuses = { "ACCEPTED", "MODIFIED", "PENDING" };

        public static State Load(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) throw new FileNotFoundException("the seed data.json is missing", path);
            var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), new JsonSerializerOptions { PropertyNameCaseInsensitive = true, IncludeFields = true });
            var s = new State { Data = seed };
            foreach (var n in seed.Notifications)
                n.Schedule = Whole(s.Now().AddHours(-n.HoursAgo));
            foreach (var t in seed.Accounts.SelectMany(a => a.Templates))
                t.Score = s.NextId();
            return s;
        }

        public long NextId() => ++_lastId;

        // ---- lookups and helpers ----
        public Account FindAccount(string code) => Data.Accounts.FirstOrDefault(a => string.Equals(a.ClientCode, code?.Trim(), StringComparison.OrdinalIgnoreCase));
        public Contract Contract(string code) => Data.Contracts.FirstOrDefault(c => string.Equals(c.Code, code?.Trim(), StringComparison.OrdinalIgnoreCase));
        public ErrorRow Error(int id) => Data.Errors.FirstOrDefault(e => e.Id == id) ?? new ErrorRow { Id = id, Vn = "Lỗi " + id, En = "Error " + id };
        public string Message(int id, bool english = false) => english ? Error(id).En : Error(id).Vn;
        public static string F(double d) => Math.Round(d, 4).ToString("0.####", Inv);
        public static double Num(string s) => double.TryParse((s ?? "").Replace(",", "."), NumberStyles.Float, Inv, out var d) ? d : double.NaN;
        static double OnTick(double price, double unit) => Math.Round(Math.Round(price / unit) * unit, 4);
        static DateTime Whole(DateTime d) => d.AddTicks(-(d.Ticks % TimeSpan.TicksPerSecond));
        static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

        /// <summary>P = opening auction (ATO), A = closing auction (ATC), K/I/Z = closed, any other code = continuous (CMS).</summary>
        public string Phase => Data.Market switch { "P" => "ATO", "A" => "ATC", "K" or "I" or "Z" => "CLOSED", _ => "CMS" };
        public string StatusText => Phase switch { "ATO" => "CALL_AUCTION_OPENING", "ATC" => "CALL_AUCTION_CLOSING", "CLOSED" => "CLOSED", _ => "OPEN" };

        // ---- sessions ----
        public (int Code, Session Session) Login(string name, string password)
        {
            var acc = FindAccount(name);
            if (acc == null || acc.Password != password)
            {
                Log($"login {name}: wrong name or password");
                return (1, null);
            }
            foreach (var old in _sessions.Values.Where(x => x.Account == acc).ToList())
            {
                _sessions.Remove(old.Token);
                Log($"login {acc.ClientCode}: the session {old.Token[..8]}… is dropped");
            }
            var claims = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{{\"sub\":\"{acc.ClientCode}\",\"iat\":{DateTimeOffset.UtcNow.ToUnixTimeSeconds()}}}")).TrimEnd('=');
            var s = new Session { Token = NewToken(), SessionToken = NewToken(), Account = acc, Jwt = "eyJhbGciOiJub25lIn0." + claims + "." };
            _sessions[s.Token] = s;
            Log($"login {acc.ClientCode}: ok, token {s.Token[..8]}…");
            return (0, s);
        }

        public Session SessionOf(string token) => token != null && _sessions.TryGetValue(token.Trim(), out var s) ? s : null;

        public void Logout(Session s)
        {
            _sessions.Remove(s.Token);
            Log($"logout {s.Account.ClientCode}");
        }

        public int ChangePasswordFirst(Session s, string oldPass, string newPass, string oldTrade, string newTrade)
        {
            var a = s.Account;
            if (a.Password != oldPass) return 2;
            if (string.IsNullOrEmpty(newPass) || newPass == oldPass) return 4;
            if (!string.IsNullOrEmpty(newTrade))
            {
                if (a.TradingPassword != oldTrade) return 3;
                if (newTrade == oldTrade) return 4;
                a.TradingPassword = newTrade;
            }
            a.Password = newPass;
            a.FirstLogin = false;
            Log($"password of {a.ClientCode} changed");
            return 0;
        }

        // ---- money and margin ----
        double MarginOf(Contract c, double price) => price * c.Multiplier * c.MarginRate;
        double OrderPrice(Order o) => o.PriceType == "LO" ? o.Price : Contract(o.Code).Price;
        public static bool Working(Order o) => o.Status is "ACCEPTED" or "MODIFIED";
        public static bool IsOpen(Order o) => OpenStatuses.Contains(o.Status);
        public Position Pos(Account a, string code) => a.Positions.FirstOrDefault(p => string.Equals(p.Code, code, StringComparison.OrdinalIgnoreCase));

        public double Unrealized(Account a) => a.Positions.Sum(p => Contract(p.Code) is { } c ? (c.Price - p.AvgPrice) * p.Net * c.Multiplier : 0);

        public double MarginUsed(Account a, Order except = null) =>
            a.Positions.Sum(p => Contract(p.Code) is { } c ? Math.Abs(p.Net) * MarginOf(c, c.Price) : 0)
            + Orders.Where(o => o.Client == a.ClientCode && Working(o) && o != except).Sum(o => o.Remaining * MarginOf(Contract(o.Code), OrderPrice(o)));

        /// <summary>Margin still free at VSD: deposit plus open profit, less what positions and working orders hold.</summary>
        public double MarginFree(Account a, Order except = null) => a.Cash.Vsd + Unrealized(a) - MarginUsed(a, except);

        long Closable(Account a, string code, string side)
        {
            var net = Pos(a, code)?.Net ?? 0;
            return side == "B" ? Math.Max(0, -net) : Math.Max(0, net);
        }

        public long MaxQty(Account a, Contract c, string side) =>
            (long)Math.Floor(Math.Max(0, MarginFree(a)) / MarginOf(c, c.Price)) + Closable(a, c.Code, side);

        /// <summary>0 = safe, 1..3 = warnings, 4 = forced closing, by the share of the equity the margin takes.</summary>
        public int MarginState(Account a)
        {
            var equity = a.Cash.Vsd + Unrealized(a);
            var used = MarginUsed(a);
            if (used <= 0) return 0;
            if (equity <= 0) return 4;
            var r = used / equity;
            return r < 0.8 ? 0 : r < 0.85 ? 1 : r < 0.9 ? 2 : r < 1 ? 3 : 4;
        }

        // ---- orders ----
        static bool Allowed(string phase, string type) => phase switch
        {
            "ATO" => type is "LO" or "ATO",
            "ATC" => type is "LO" or "ATC",
            "CMS" => type is "LO" or "MTL" or "MOK" or "MAK",
            _ => false
        };

        /// <summary>The error id an order would get, or 0.</summary>
        int Check(Account a, Contract c, string side, long qty, double price, string type, Order except = null)
        {
            if (c == null) return 101;
            if (qty <= 0) return 102;
            if (qty > c.Limit) return 103;
            if (Phase == "CLOSED") return 108;
            if (!Allowed(Phase, type)) return 107;
            if (type == "LO")
            {
                if (double.IsNaN(price)) return 106;
                if (price > c.Ceiling + 1e-9) return 104;
                if (price < c.Floor - 1e-9) return 105;
                if (Math.Abs(price / c.Unit - Math.Round(price / c.Unit)) > 1e-6) return 106;
            }
            var opening = Math.Max(0, qty - Closable(a, c.Code, side));
            var need = opening * MarginOf(c, type == "LO" ? price : c.Price);
            // an order that opens nothing (it only closes) is never refused for margin
            return opening > 0 && need > MarginFree(a, except) + 1e-6 ? 109 : 0;
        }

        static string Side(string s) => s?.Trim().ToUpperInvariant() switch { "BUY" or "B" => "B", "SELL" or "S" => "S", _ => null };

        public (int Code, Order Order) Place(Account a, string transType, string code, string qtyText, string priceText, string priceType)
        {
            var c = Contract(code);
            var side = Side(transType);
            var type = (priceType ?? "").Trim().ToUpperInvariant();
            long.TryParse(qtyText, NumberStyles.Integer, Inv, out var qty);
            var price = Num(priceText);
            var err = side == null ? 107 : Check(a, c, side, qty, price, type);
            if (err != 0)
            {
                Log($"order {a.ClientCode} {transType} {qtyText} {code} {priceType} {priceText}: error {err}");
                return (err, null);
            }
            var o = new Order
            {
                TranId = NextId(), OrderId = NextId(), Client = a.ClientCode, Code = c.Code, Side = side, Qty = qty, Remaining = qty,
                Price = type == "LO" ? OnTick(price, c.Unit) : 0, PriceType = type, Status = "ACCEPTED", Time = Now()
            };
            Orders.Add(o);
            Log($"order {o.TranId} {a.ClientCode} {side} {qty} {c.Code} {type} {F(o.Price)}");
            Match(o, c);
            Changed(a.ClientCode);
            return (0, o);
        }

        public int Cancel(Account a, long tranId)
        {
            var o = Orders.FirstOrDefault(x => x.TranId == tranId && x.Client == a.ClientCode);
            if (o == null || !IsOpen(o)) return 110;
            o.Status = "CANCELLED";
            Changed(a.ClientCode);
            Log($"order {o.TranId} cancelled");
            return 0;
        }

        public int CancelConditional(Account a, long tranId)
        {
            var o = Orders.FirstOrDefault(x => x.TranId == tranId && x.Client == a.ClientCode && x.Cond != null);
            return o == null || o.Status != "PENDING" ? 110 : Cancel(a, tranId);
        }

        public int Modify(Account a, long tranId, string qtyText, string priceText)
        {
            var o = Orders.FirstOrDefault(x => x.TranId == tranId && x.Client == a.ClientCode);
            if (o == null || !Working(o)) return 110;
            var c = Contract(o.Code);
            long.TryParse(qtyText, NumberStyles.Integer, Inv, out var qty);
            var price = o.PriceType == "LO" ? Num(priceText) : 0;
            var err = Check(a, c, o.Side, qty, price, o.PriceType, o);
            if (err != 0) return err;
            o.Remaining = qty;
            o.Qty = o.Traded + qty;
            if (o.PriceType == "LO") o.Price = OnTick(price, c.Unit);
            o.Status = "MODIFIED";
            Changed(a.ClientCode);
            Log($"order {o.TranId} modified: {qty} at {F(o.Price)}");
            return 0;
        }

        /// <summary>Stored as PENDING until the price meets its condition (Fires); then it becomes an order.</summary>
        public (int Code, Order Order) PlaceConditional(Account a, string buySell, string code, string qtyText, double price, double condPrice,
            string priceType, string condType, double slide, double adjust, double stopLoss, double takeProfit)
        {
            var c = Contract(code);
            var side = Side(buySell);
            var type = (priceType ?? "").Trim().ToUpperInvariant();
            long.TryParse(qtyText, NumberStyles.Integer, Inv, out var qty);
            int err = c == null ? 101 : side == null || string.IsNullOrWhiteSpace(condType) ? 107 : qty <= 0 ? 102 : qty > c.Limit ? 103
                : type == "LO" && price > c.Ceiling + 1e-9 ? 104 : type == "LO" && price < c.Floor - 1e-9 ? 105 : 0;
            if (err != 0) return (err, null);
            var o = new Order
            {
                TranId = NextId(), Client = a.ClientCode, Code = c.Code, Side = side, Qty = qty, Remaining = qty, Price = type == "LO" ? price : 0,
                PriceType = type, Status = "PENDING", Time = Now(), Cond = condType.Trim().ToUpperInvariant(), CondPrice = condPrice,
                Slide = slide, Adjust = adjust, StopLoss = stopLoss, TakeProfit = takeProfit
            };
            Orders.Add(o);
            Log($"conditional order {o.TranId} {a.ClientCode} {side} {qty} {c.Code} {o.Cond} {F(condPrice)}");
            Changed(a.ClientCode);
            Trigger(c);
            return (0, o);
        }

        void Trigger(Contract c)
        {
            foreach (var o in Orders.Where(o => o.Status == "PENDING" && o.Code == c.Code).ToList())
            {
                if (!Fires(o, c.Price)) continue;
                var a = FindAccount(o.Client);
                var err = Check(a, c, o.Side, o.Remaining, o.Price, o.PriceType);
                o.OrderId = NextId();
                if (err != 0) { o.Status = "REJECTED"; o.Message = Message(err); }
                else
                {
                    o.Status = "ACCEPTED";
                    Match(o, c);
                }
                Log($"conditional order {o.TranId} fired at {F(c.Price)}: {o.Status}");
                Changed(o.Client);
            }
        }

        /// <summary>Whether a pending conditional order fires at the price (PriceCondition is its trigger; Slide, Stoploss and takeprofit as the form sends them).</summary>
        static bool Fires(Order o, double price)
        {
            bool Rises(double p) => price >= p - 1e-9;
            bool Falls(double p) => price <= p + 1e-9;
            var buy = o.Side == "B";
            // TS: a sell's trigger follows the highest price less the spread, a buy's the lowest price plus the spread
            if (o.Cond == "TS") o.CondPrice = buy ? Math.Min(o.CondPrice, price + o.Slide) : Math.Max(o.CondPrice, price - o.Slide);
            return o.Cond switch
            {
                // UP: the price rises to the trigger; DOWN: the price falls to it
                "UP" => Rises(o.CondPrice),
                "DOWN" => Falls(o.CondPrice),
                // SL and TS: a sell when the price falls to the trigger, a buy when it rises to it
                "SL" or "TS" => buy ? Rises(o.CondPrice) : Falls(o.CondPrice),
                // MIT and LIT: a buy when the price falls to the trigger, a sell when it rises to it (MIT comes as a market order, LIT as a LO)
                "MIT" or "LIT" => buy ? Falls(o.CondPrice) : Rises(o.CondPrice),
                // OCO and B&B: whichever comes first of the profit price (a sell's trigger + profit step, a buy's trigger - profit step) and the loss price (a sell's trigger - loss step, a buy's + loss step)
                "OCO" or "B&B" => buy ? Falls(o.CondPrice - o.TakeProfit) || Rises(o.CondPrice + o.StopLoss) : Rises(o.CondPrice + o.TakeProfit) || Falls(o.CondPrice - o.StopLoss),
                _ => false
            };
        }

        /// <summary>What an order placed (or a conditional order fired) trades at once.</summary>
        void Match(Order o, Contract c)
        {
            // a market order fills at the contract's price
            if (o.PriceType is "MTL" or "MOK" or "MAK") Fill(o, c.Price);
            // in the continuous session a LO that reaches the best opposite price (a buy the best ask, a sell the best bid) fills at that price
            else if (o.PriceType == "LO" && Phase == "CMS" && (o.Side == "B" ? c.Asks : c.Bids) is [var best, ..] && (o.Side == "B" ? o.Price >= best[0] : o.Price <= best[0])) Fill(o, best[0]);
        }

        /// <summary>Fills what is left of the order at the price: a trade, the position, the cash, the contract's volume.</summary>
        void Fill(Order o, double price)
        {
            var a = FindAccount(o.Client);
            var c = Contract(o.Code);
            var qty = o.Remaining;
            var p = Pos(a, c.Code);
            if (p == null) a.Positions.Add(p = new Position { Code = c.Code });
            long sign = o.Side == "B" ? 1 : -1;
            double realized = 0;
            if (p.Net * sign >= 0)
            {
                p.AvgPrice = (Math.Abs(p.Net) * p.AvgPrice + qty * price) / (Math.Abs(p.Net) + qty);
                p.Net += sign * qty;
            }
            else
            {
                var closing = Math.Min(qty, Math.Abs(p.Net));
                realized = (price - p.AvgPrice) * closing * c.Multiplier * Math.Sign(p.Net);
                p.Net += sign * qty;
                if (p.Net == 0) p.AvgPrice = 0;
                else if (Math.Sign(p.Net) == sign) p.AvgPrice = price;
            }
            if (p.Net == 0) a.Positions.Remove(p);
            var fee = qty * Data.FeePerContract;
            var tax = (long)Math.Round(qty * price * c.Multiplier * Data.TaxRate);
            a.Cash.Vsd += (long)Math.Round(realized) - fee - tax;
            Trades.Add(new Trade
            {
                TradeId = NextId(), TranId = o.TranId, OrderId = o.OrderId, Client = o.Client, Code = c.Code, Side = o.Side,
                Qty = qty, Price = price, Fee = fee, Tax = tax, Realized = realized, Time = Now()
            });
            o.AvgPrice = (o.AvgPrice * o.Traded + price * qty) / (o.Traded + qty);
            o.Traded += qty;
            o.Remaining = 0;
            o.Status = "TRADED";
            c.LastQty = qty;
            c.TotalQty += qty;
            Mark(c, price);
            Log($"order {o.TranId} traded: {qty} {c.Code} at {F(price)}");
            AddNotice(o.Client, "1", "Lệnh khớp", $"{(o.Side == "B" ? "Mua" : "Bán")} {qty} {c.Code} khớp giá {F(price)}");
            PushQuote(c);
        }

        static void Mark(Contract c, double price)
        {
            if (c.Open == 0) c.Open = price;
            c.High = Math.Max(c.High, price);
            c.Low = c.Low == 0 ? price : Math.Min(c.Low, price);
        }

        void Changed(string client) => _changes[client] = (_changes.TryGetValue(client, out var v) ? v : 0) + 1;

        /// <summary>True when the client's orders changed since this session last asked (or when it asks as a fresh login).</summary>
        public bool NewData(Session s, bool login)
        {
            var v = _changes.TryGetValue(s.Account.ClientCode, out var x) ? x : 0;
            var fresh = login || v != s.Seen;
            s.Seen = v;
            return fresh;
        }

        // ---- prices, indexes, market ----
        public Dictionary<string, string> Info(Contract c)
        {
            string Lv(double[][] side, int i, int j) => i < side.Length ? F(side[i][j]) : "0";
            var chg = c.Price - c.Ref;
            return new Dictionary<string, string>
            {
                ["0"] = c.Code, ["1"] = F(c.Ref), ["2"] = F(c.Ceiling), ["3"] = F(c.Floor),
                ["4"] = Lv(c.Bids, 2, 0), ["5"] = Lv(c.Bids, 2, 1), ["6"] = Lv(c.Bids, 1, 0), ["7"] = Lv(c.Bids, 1, 1), ["8"] = Lv(c.Bids, 0, 0), ["9"] = Lv(c.Bids, 0, 1),
                ["10"] = F(c.Price), ["11"] = c.LastQty.ToString(Inv), ["12"] = F(chg), ["13"] = F(Math.Round(chg / c.Ref * 100, 2)),
                ["14"] = Lv(c.Asks, 0, 0), ["15"] = Lv(c.Asks, 0, 1), ["16"] = Lv(c.Asks, 1, 0), ["17"] = Lv(c.Asks, 1, 1), ["18"] = Lv(c.Asks, 2, 0), ["19"] = Lv(c.Asks, 2, 1),
                ["20"] = c.TotalQty.ToString(Inv), ["21"] = F(c.Open), ["22"] = F(c.High), ["23"] = F(c.Low), ["24"] = c.OpenInterest.ToString(Inv),
                ["25"] = c.Maturity, ["26"] = "0", ["27"] = "0", ["28"] = StatusText
            };
        }

        public static List<string[]> Pairs(IndexRow ix)
        {
            var chg = ix.Value - ix.Ref;
            var pct = F(Math.Round(chg / ix.Ref * 100, 2));
            var k = ix.FeedKey + "_";
            return ix.Feed == "hsx"
                ? new List<string[]> { new[] { k + "IndexValue", F(ix.Value) }, new[] { k + "TotalSharesAOM", ix.Qty.ToString(Inv) }, new[] { k + "TotalValuesAOM", F(ix.Val) },
                    new[] { k + "ChangePercent", pct }, new[] { k + "Change", F(Math.Round(chg, 2)) }, new[] { k + "Up", ix.Up.ToString(Inv) },
                    new[] { k + "NoChange", ix.Same.ToString(Inv) }, new[] { k + "Down", ix.Down.ToString(Inv) } }
                : new List<string[]> { new[] { k + "3", F(ix.Value) }, new[] { k + "7", ix.Qty.ToString(Inv) }, new[] { k + "14", F(ix.Val) },
                    new[] { k + "6", pct }, new[] { k + "5", F(Math.Round(chg, 2)) }, new[] { k + "x251", ix.Up.ToString(Inv) },
                    new[] { k + "x252", ix.Same.ToString(Inv) }, new[] { k + "x253", ix.Down.ToString(Inv) } };
        }

        void PushQuote(Contract c) => Pushed?.Invoke("HubHNX2DS", new { Change = new[] { new { StockCode = c.Code, Info = Info(c) } } });
        void PushIndex(IndexRow ix) => Pushed?.Invoke(ix.Feed == "hsx" ? "HubHSX2" : "HubHNX2", new { Channel = "S5G_IG_SIGNALR_INDEX", Change = Pairs(ix) });

        /// <summary>Moves a contract to a price within its ceiling and floor; the book follows; conditional orders may fire and limit orders trade.</summary>
        public string SetPrice(string code, double price, long tradedQty = 0)
        {
            var c = Contract(code);
            if (c == null) return "unknown contract";
            if (double.IsNaN(price)) return "price is missing";
            price = OnTick(price, c.Unit);
            if (price > c.Ceiling + 1e-9 || price < c.Floor - 1e-9) return $"the price must lie between {F(c.Floor)} and {F(c.Ceiling)}";
            var delta = price - c.Price;
            foreach (var level in c.Bids.Concat(c.Asks))
                level[0] = Math.Clamp(OnTick(level[0] + delta, c.Unit), c.Floor, c.Ceiling);
            c.Price = price;
            if (tradedQty > 0)
            {
                c.LastQty = tradedQty;
                c.TotalQty += tradedQty;
            }
            Mark(c, price);
            PushQuote(c);
            Trigger(c);
            // a working LO (a conditional one that fired too) trades at its price once the price moves through it: a buy's below it, a sell's above it
            foreach (var o in Orders.Where(o => Working(o) && o.PriceType == "LO" && o.Code == c.Code && (o.Side == "B" ? price < o.Price : price > o.Price)).ToList())
            {
                Fill(o, o.Price);
                Changed(o.Client);
            }
            return null;
        }

        public string SetIndex(string code, double value)
        {
            var ix = Data.Indexes.FirstOrDefault(i => string.Equals(i.Code, code, StringComparison.OrdinalIgnoreCase) || string.Equals(i.Key, code, StringComparison.OrdinalIgnoreCase));
            if (ix == null) return "unknown index";
            if (double.IsNaN(value)) return "value is missing";
            ix.Value = Math.Round(value, 2);
            PushIndex(ix);
            return null;
        }

        /// <summary>Leaving the opening (closing) auction fills the ATO (ATC) orders at the price; K (end of day) expires the open orders.</summary>
        public void SetMarket(string status)
        {
            var was = Phase;
            Data.Market = status.Trim().ToUpperInvariant();
            Log($"market status {Data.Market} ({Phase})");
            foreach (var o in Orders.Where(Working).ToList())
            {
                if (was == "ATO" && Phase != "ATO" && o.PriceType == "ATO" || was == "ATC" && Phase != "ATC" && o.PriceType == "ATC")
                    Fill(o, Contract(o.Code).Price);
                else if (Data.Market == "K")
                    o.Status = "EXPIRED";
                else continue;
                Changed(o.Client);
            }
            Pushed?.Invoke("HubHSX2", new { Channel = "S5G_IG_SIGNALR_INDEX", Change = new[] { new[] { "STAT_ControlCode", Data.Market } } });
            foreach (var c in Data.Contracts) PushQuote(c);
        }

        /// <summary>One step of the price clock: a contract moves a tick or two and trades a little, an index moves a little.</summary>
        public void Tick()
        {
            if (Phase == "CLOSED") return;
            var c = Data.Contracts[_rnd.Next(Data.Contracts.Count)];
            var step = _rnd.Next(1, 3) * (_rnd.Next(2) == 0 ? -1 : 1);
            SetPrice(c.Code, Math.Clamp(c.Price + step * c.Unit, c.Floor, c.Ceiling), _rnd.Next(1, 30));
            var ix = Data.Indexes[_rnd.Next(Data.Indexes.Count)];
            ix.Value = Math.Round(ix.Value * (1 + (_rnd.NextDouble() - 0.5) / 500), 2);
            ix.Qty += _rnd.Next(10_000, 500_000);
            ix.Val = Math.Round(ix.Val + _rnd.NextDouble() * 20, 1);
            PushIndex(ix);
        }

        // ---- transfers: 1 stock account -> futures account, 2 futures -> VSD, 3 futures -> stock account, 4 VSD -> futures ----
        public long TransferFee(string type) => Data.TransferFees.TryGetValue(type ?? "", out var f) ? f : -1;

        /// <summary>What the source of the transfer type holds that can leave it (before the fee).</summary>
        public long Available(Account a, string type) => type switch
        {
            "1" => a.Cash.Stock,
            "2" or "3" => a.Cash.Deriv,
            "4" => (long)Math.Floor(Math.Max(0, Math.Min(a.Cash.Vsd, MarginFree(a)))),
            _ => 0
        };

        /// <summary>The most the app may ask to move: what is available less the fee.</summary>
        public long MaxTransfer(Account a, string type) => Math.Max(0, Available(a, type) - Math.Max(0, TransferFee(type)));

        void Move(Account a, string type, long amount, bool toSource)
        {
            var (from, to) = type switch { "1" => ("Stock", "Deriv"), "2" => ("Deriv", "Vsd"), "3" => ("Deriv", "Stock"), _ => ("Vsd", "Deriv") };
            var account = toSource ? from : to;
            if (account == "Stock") a.Cash.Stock += amount;
            else if (account == "Deriv") a.Cash.Deriv += amount;
            else a.Cash.Vsd += amount;
        }

        public (int Code, Transfer Transfer) AddTransfer(Account a, string type, long amount, string info)
        {
            Settle();
            var fee = TransferFee(type);
            if (fee < 0) return (304, null);
            if (amount <= 0) return (301, null);
            if (amount + fee > Available(a, type)) return (302, null);
            Move(a, type, -(amount + fee), true);
            var t = new Transfer { TranId = NextId(), Client = a.ClientCode, Type = type, Amount = amount, Fee = fee, Info = info, Time = Now(), Due = Now().AddSeconds(Data.TransferSeconds) };
            Transfers.Add(t);
            Log($"transfer {t.TranId} {a.ClientCode} type {type}: {amount} (fee {fee})");
            Settle();
            return (0, t);
        }

        public int CancelTransfer(Account a, long tranId)
        {
            Settle();
            var t = Transfers.FirstOrDefault(x => x.TranId == tranId && x.Client == a.ClientCode);
            if (t == null || t.Stt != 1) return 303;
            t.Stt = 3;
            Move(a, t.Type, t.Amount + t.Fee, true);
            Log($"transfer {t.TranId} cancelled");
            return 0;
        }

        /// <summary>Completes the waiting transfers that are due (all of them when force is set).</summary>
        public void Settle(bool force = false)
        {
            foreach (var t in Transfers.Where(t => t.Stt == 1 && (force || t.Due <= Now())))
            {
                t.Stt = 2;
                Move(FindAccount(t.Client), t.Type, t.Amount, false);
                Log($"transfer {t.TranId} done");
                AddNotice(t.Client, t.Type is "1" or "2" ? "6000" : "6001", t.Type is "1" or "2" ? "Nộp tiền thành công" : "Rút tiền thành công", $"{t.Amount:N0} VND");
            }
        }

        // ---- order templates (at most 5 an account, kept in order) ----
        public int AddTemplate(Account a, Template t)
        {
            if (a.Templates.Count >= 5) return 201;
            if (string.IsNullOrWhiteSpace(t.Symbol) || string.IsNullOrWhiteSpace(t.OrderType)) return 203;
            t.Score = NextId();
            a.Templates.Add(t);
            return 0;
        }

        public int DeleteTemplate(Account a, long score) => a.Templates.RemoveAll(t => t.Score == score) > 0 ? 0 : 202;

        /// <summary>The given templates (by Score) take the given order and values; any left out follow.</summary>
        public int ReorderTemplates(Account a, List<Template> given)
        {
            if (given.Any(g => a.Templates.All(t => t.Score != g.Score))) return 202;
            if (given.Any(g => string.IsNullOrWhiteSpace(g.Symbol) || string.IsNullOrWhiteSpace(g.OrderType))) return 203;
            var rest = a.Templates.Where(t => given.All(g => g.Score != t.Score)).ToList();
            a.Templates = given.Concat(rest).ToList();
            return 0;
        }

        // ---- notifications ----
        /// <summary>Seconds since 1970 of the schedule date as it is written (wall time taken as UTC), as the app computes it.</summary>
        public static long Epoch(DateTime d) => new DateTimeOffset(d.Ticks, TimeSpan.Zero).ToUnixTimeSeconds();

        public IEnumerable<Notice> Notices(string client) =>
            Data.Notifications.Where(n => (n.Client == "ALL" || string.Equals(n.Client, client, StringComparison.OrdinalIgnoreCase)) && n.Schedule <= Now())
                .OrderByDescending(n => n.Schedule).ThenByDescending(n => n.Id);

        public bool IsRead(string client, int id) => _read.Contains((client, id));

        public void MarkRead(string client, string ids)
        {
            var all = string.IsNullOrWhiteSpace(ids) || ids.Trim().Equals("ALL", StringComparison.OrdinalIgnoreCase);
            var set = all ? null : ids.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToHashSet();
            foreach (var n in Notices(client).Where(n => all || set.Contains(n.Id.ToString(Inv))))
                _read.Add((client, n.Id));
        }

        public Notice AddNotice(string client, string type, string title, string content, string url = null)
        {
            var n = new Notice
            {
                Id = Data.Notifications.Select(x => x.Id).DefaultIfEmpty(0).Max() + 1, Client = string.IsNullOrWhiteSpace(client) ? "ALL" : client,
                Type = string.IsNullOrWhiteSpace(type) ? "1" : type, Title = title, TitleEn = title, Content = content, ContentEn = content, Url = url,
                Schedule = Whole(Now())
            };
            Data.Notifications.Add(n);
            Log($"notification {n.Id} for {n.Client}: {title}");
            return n;
        }
    }
}
