// Stands in for the broker's servers: one ASP.NET Core program playing every host the app calls, each under /<host>/...
//
//   dotnet run --project stubs/Server      listens on GALRAVO_SERVER (default http://127.0.0.1:5080)
//   settings: GALRAVO_SERVER, GALRAVO_DATA (the seed, default data.json beside the program),
//             GALRAVO_PRICE_CLOCK (seconds between two steps of the price clock, default 5, 0 = off)
//   in a test: await using var app = await StandInServer.StartAsync("http://127.0.0.1:0", priceClockSeconds: 0);
//              string url = StandInServer.Address(app);  State state = StandInServer.StateOf(app);
//
// Admin endpoints (no token), for tests and people; each answers what it changed, as JSON:
//   POST /_admin/price?code=VN30F2612&price=1290.5[&qty=3]   move a contract (within ceiling/floor); pushes HubHNX2DS, may fire conditional orders and trade limit orders
//   POST /_admin/index?code=VN30&value=1300                  move an index; pushes HubHSX2 or HubHNX2
//   POST /_admin/market?status=O                             the market status (STAT_ControlCode): P = ATO, O = continuous, A = ATC,
//                                                            I/K/Z = closed (K also expires the open orders); pushes HubHSX2 and every quote
//   POST /_admin/maintenance?on=1[&vn=...&en=...&to_time=..&to_date=..]   the maintenance notice; on = gateway answers carry Code -888888
//   POST /_admin/version?type=MA_FA&version=1.0.1            the latest app version of a product type (MA_FA Android, MA_FI iOS)
//   POST /_admin/notify?title=..&content=..[&client=ALL&type=1&url=..]    a new notification, scheduled now
//   POST /_admin/settle                                      complete the waiting money transfers now
//   POST /_admin/tick                                        one step of the price clock now
//   POST /_admin/clock?seconds=5                             restart the price clock (0 = off)
//   GET  /_admin/state                                       market, prices, indexes, accounts, sessions, orders, trades, transfers
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace ServerStub
{
    public static class Program
    {
        public static async Task Main()
        {
            var url = Environment.GetEnvironmentVariable("GALRAVO_SERVER") ?? "http://127.0.0.1:5080";
            await using var app = await StandInServer.StartAsync(url);
            Console.WriteLine($"stand-in server listening on {StandInServer.Address(app)} (Ctrl+C stops it)");
            await app.WaitForShutdownAsync();
        }
    }

    public static class StandInServer
    {
        /// <summary>Starts a server with a fresh state read from the seed; dispose the app to stop it. Port 0 picks a free port (see Address).</summary>
        public static async Task<WebApplication> StartAsync(string url, string dataPath = null, double? priceClockSeconds = null, bool log = true)
        {
            dataPath ??= Environment.GetEnvironmentVariable("GALRAVO_DATA");
            if (string.IsNullOrEmpty(dataPath) || !File.Exists(dataPath))
                dataPath = new[] { AppContext.BaseDirectory, Path.GetDirectoryName(typeof(StandInServer).Assembly.Location) }
                    .Select(d => Path.Combine(d ?? "", "data.json")).FirstOrDefault(File.Exists) ?? dataPath;
            var state = State.Load(dataPath);
            state.Log = log ? line => Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {line}") : _ => { };

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                // No file watchers: a test process may start many servers.
                ContentRootPath = AppContext.BaseDirectory, Args = new[] { "--hostBuilder:reloadConfigOnChange=false" }
            });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            builder.Services.AddSingleton(state);
            var app = builder.Build();

            var hubs = new Hubs(app.Lifetime.ApplicationStopping);
            state.Pushed += hubs.Push;
            var clock = new PriceClock(state);
            app.Lifetime.ApplicationStopping.Register(clock.Dispose);

            app.Use(async (ctx, next) =>
            {
                try
                {
                    await next();
                }
                catch (Exception e)
                {
                    state.Log($"{ctx.Request.Method} {ctx.Request.Path}: {e}");
                    throw;
                }
                state.Log($"{ctx.Request.Method} {ctx.Request.Path}{ctx.Request.QueryString} -> {ctx.Response.StatusCode}");
            });
            StockGateway.Map(app, state);
            FuturesGateway.Map(app, state);
            Feeds.Map(app, state);
            hubs.Map(app);
            MapAdmin(app, state, clock);
            app.MapFallback(() => Results.NotFound());

            await app.StartAsync();
            clock.Start(priceClockSeconds ?? (double.TryParse(Environment.GetEnvironmentVariable("GALRAVO_PRICE_CLOCK"), NumberStyles.Float, State.Inv, out var s) ? s : 5));
            return app;
        }

        /// <summary>The address the server really listens on (with the port Kestrel picked for port 0).</summary>
        public static string Address(WebApplication app) =>
            app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()?.Addresses.FirstOrDefault() ?? app.Urls.FirstOrDefault();

        public static State StateOf(WebApplication app) => app.Services.GetRequiredService<State>();

        static void MapAdmin(WebApplication app, State st, PriceClock clock)
        {
            IResult Do(Func<object> change)
            {
                lock (st.Gate)
                {
                    var result = change();
                    return result is string error ? Results.BadRequest(error) : Http.Json(result);
                }
            }
            string Q(HttpContext c, string k) => c.Request.Query[k].FirstOrDefault();
            object Quote(string code) => st.Contract(code) is { } k ? new { k.Code, k.Price, k.High, k.Low, k.TotalQty, Info = st.Info(k) } : null;

            app.MapPost("/_admin/price", (HttpContext c) => Do(() =>
                (object)st.SetPrice(Q(c, "code"), State.Num(Q(c, "price")), long.TryParse(Q(c, "qty"), out var q) ? q : 0) ?? Quote(Q(c, "code"))));
            app.MapPost("/_admin/index", (HttpContext c) => Do(() =>
                (object)st.SetIndex(Q(c, "code"), State.Num(Q(c, "value"))) ?? st.Data.Indexes.First(i => i.Code.Equals(Q(c, "code"), StringComparison.OrdinalIgnoreCase) || i.Key == Q(c, "code"))));
            app.MapPost("/_admin/market", (HttpContext c) => Do(() =>
            {
                if (string.IsNullOrWhiteSpace(Q(c, "status"))) return "status is missing";
                st.SetMarket(Q(c, "status"));
                return new { Status = st.Data.Market, st.Phase };
            }));
            app.MapPost("/_admin/maintenance", (HttpContext c) => Do(() =>
            {
                var m = st.Data.Maintenance;
                m.On = Q(c, "on") is "1" or "true" or "on";
                m.DescVN = Q(c, "vn") ?? m.DescVN;
                m.DescEN = Q(c, "en") ?? m.DescEN;
                m.ToTime = Q(c, "to_time") ?? m.ToTime;
                m.ToDate = Q(c, "to_date") ?? m.ToDate;
                st.Log($"maintenance {(m.On ? "on" : "off")}");
                return m;
            }));
            app.MapPost("/_admin/version", (HttpContext c) => Do(() =>
            {
                st.Data.Versions[Q(c, "type") ?? "MA_FA"] = Q(c, "version") ?? "1.0.0";
                return st.Data.Versions;
            }));
            app.MapPost("/_admin/notify", (HttpContext c) => Do(() => st.AddNotice(Q(c, "client"), Q(c, "type"), Q(c, "title") ?? "Thông báo", Q(c, "content") ?? "", Q(c, "url"))));
            app.MapPost("/_admin/settle", () => Do(() => { st.Settle(force: true); return new { Done = true }; }));
            app.MapPost("/_admin/tick", () => Do(() => { st.Tick(); return new { st.Phase }; }));
            app.MapPost("/_admin/clock", (HttpContext c) =>
            {
                var seconds = State.Num(Q(c, "seconds"));
                clock.Start(double.IsNaN(seconds) ? 0 : seconds);
                return Http.Json(new { Seconds = double.IsNaN(seconds) ? 0 : seconds });
            });
            app.MapGet("/_admin/state", () => Do(() => new
            {
                Market = st.Data.Market, st.Phase, Maintenance = st.Data.Maintenance.On, st.Data.Versions,
                Contracts = st.Data.Contracts.Select(k => new { k.Code, k.Price, k.Ref, k.Ceiling, k.Floor, k.TotalQty }),
                Indexes = st.Data.Indexes.Select(i => new { i.Code, i.Value, i.Ref }),
                Accounts = st.Data.Accounts.Select(a => new { a.ClientCode, a.FirstLogin, a.Cash, a.Positions, Templates = a.Templates.Count }),
                Orders = st.Orders.Select(o => new { o.TranId, o.OrderId, o.Client, o.Code, o.Side, o.Qty, o.Remaining, o.Traded, o.Price, o.PriceType, o.Status, o.Cond, o.CondPrice }),
                Trades = st.Trades.Select(t => new { t.TradeId, t.TranId, t.Client, t.Code, t.Side, t.Qty, t.Price, t.Fee, t.Tax, t.Realized }),
                Transfers = st.Transfers.Select(t => new { t.TranId, t.Client, t.Type, t.Amount, t.Fee, t.Stt })
            }));
        }
    }

    /// <summary>Runs State.Tick every so many seconds (0 = stopped).</summary>
    public sealed class PriceClock : IDisposable
    {
        readonly State _state;
        Timer _timer;

        public PriceClock(State state) => _state = state;

        public void Start(double seconds)
        {
            _timer?.Dispose();
            _timer = null;
            if (seconds <= 0) return;
            var period = TimeSpan.FromSeconds(seconds);
            _timer = new Timer(_ =>
            {
                try { lock (_state.Gate) _state.Tick(); }
                catch (Exception e) { _state.Log("price clock: " + e.Message); }
            }, null, period, period);
        }

        public void Dispose() => Start(0);
    }

    /// <summary>JSON answers (names as written, nulls left out) and the request's arguments.</summary>
    public static class Http
    {
        public static readonly JsonSerializerOptions Options = new()
        {
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public static string Text(object o) => JsonSerializer.Serialize(o, Options);

        public static IResult Json(object o, int status = 200) => Results.Text(Text(o), "application/json; charset=utf-8", Encoding.UTF8, status);

        /// <summary>The envelope ResponseModel&lt;T&gt; reads; a null Data is left out (so Data of a number type stays 0).</summary>
        public static IResult Env(int code, object data = null, string message = "") => Json(new Envelope { Code = code, Message = message, Data = data });

        public sealed class Envelope
        {
            public int Code { get; set; }
            public string Message { get; set; }
            public object Data { get; set; }
        }

        /// <summary>Query and form fields (also the form body of a DELETE), case-insensitive; a JSON body lands under "".</summary>
        public static async Task<Dictionary<string, string>> Args(HttpRequest r)
        {
            var args = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var q in r.Query) args[q.Key] = q.Value.ToString();
            if (HttpMethods.IsGet(r.Method)) return args;
            if (r.HasFormContentType)
                foreach (var f in await r.ReadFormAsync()) args[f.Key] = f.Value.ToString();
            else
                args[""] = await new StreamReader(r.Body).ReadToEndAsync();
            return args;
        }
    }

    /// <summary>One call to a gateway: its state, session (when it needs one) and arguments.</summary>
    public sealed class Call
    {
        public State St;
        public Session S;
        public HttpContext Ctx;
        public Dictionary<string, string> Args;
        public Account A => S?.Account;
        public string this[string key] => Args.TryGetValue(key, out var v) ? v : null;
        public string Route(string key) => Ctx.Request.RouteValues[key]?.ToString();
        public bool English => (this["Language"] ?? "").StartsWith("en", StringComparison.OrdinalIgnoreCase);
        public IResult Result(int code, object data = null, string ok = "") => Http.Env(code, data, code == 0 ? ok : St.Message(code, English));
    }

    /// <summary>Maps the endpoints of one gateway: the maintenance switch first, then the token (Authorization, the raw value).</summary>
    public sealed class Gateway
    {
        readonly WebApplication _app;
        readonly State _st;
        readonly string _prefix;

        public Gateway(WebApplication app, State st, string prefix) => (_app, _st, _prefix) = (app, st, prefix);

        static readonly string[] FirstLoginPaths = { "check_login_first", "ChangePassword1st", "logout", "device/update" };

        public void Map(string method, string path, Func<Call, IResult> handler, bool auth = true, bool maintenance = true) =>
            _app.MapMethods(_prefix + "/" + path, new[] { method }, async (HttpContext ctx) =>
            {
                var call = new Call { St = _st, Ctx = ctx, Args = await Http.Args(ctx.Request) };
                lock (_st.Gate)
                {
                    _st.Settle();
                    if (maintenance && _st.Data.Maintenance.On)
                        return Http.Env(-888888, Notice(_st), _st.Data.Maintenance.DescVN);
                    if (auth)
                    {
                        call.S = _st.SessionOf(ctx.Request.Headers.Authorization.ToString());
                        if (call.S == null)
                            return Http.Json(new { Code = -123456, Message = "ACCESS_DENIED" }, StatusCodes.Status401Unauthorized);
                        // An account that must change its first password may do only that (or leave).
                        if (call.S.Account.FirstLogin && !FirstLoginPaths.Any(path.EndsWith))
                            return Http.Json(new { Code = -1234567, Message = "CHANGE_PASSWORD_FIRST" }, StatusCodes.Status401Unauthorized);
                    }
                    return handler(call);
                }
            });

        public void Get(string path, Func<Call, IResult> h, bool auth = true, bool maintenance = true) => Map("GET", path, h, auth, maintenance);
        public void Post(string path, Func<Call, IResult> h, bool auth = true, bool maintenance = true) => Map("POST", path, h, auth, maintenance);
        public void Put(string path, Func<Call, IResult> h) => Map("PUT", path, h);
        public void Delete(string path, Func<Call, IResult> h) => Map("DELETE", path, h);

        /// <summary>The maintenance notice as UpdateSystemModel reads it (FUStatus 1 = Update shows the popup).</summary>
        public static object Notice(State st)
        {
            var m = st.Data.Maintenance;
            return new { FUStatus = m.On ? 1 : 0, FUDescVN = m.DescVN, FUDescEN = m.DescEN, FUToTime = m.ToTime, FUTodate = string.IsNullOrEmpty(m.ToDate) ? st.Now().ToString("dd/MM/yyyy", State.Inv) : m.ToDate };
        }
    }
}
