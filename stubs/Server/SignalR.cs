// Stands in for the broker's SignalR 2 price hubs: HubHNX2DS (pushquotes.example/hnx), HubHNX2 (quotes.example/hnx), HubHSX2 (quotes.example/hsx).
// The ASP.NET SignalR 2 wire protocol as the 2.4.2 client speaks it: negotiate, connect/reconnect (server-sent events, or long polling), start, poll, send, ping, abort.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;

namespace ServerStub
{
    public sealed class Hubs
    {
        sealed class Connection
        {
            public string Id, Token, Hub;
            public long Sent;
            public Channel<string> Out = Channel.CreateUnbounded<string>();
            public CancellationTokenSource Aborted = new();
        }

        static readonly Dictionary<string, string> HubByPath = new(StringComparer.OrdinalIgnoreCase)
        {
            ["pushquotes.example/hnx"] = "HubHNX2DS", ["quotes.example/hnx"] = "HubHNX2", ["quotes.example/hsx"] = "HubHSX2"
        };
        static readonly TimeSpan KeepAlive = TimeSpan.FromSeconds(5);

        readonly ConcurrentDictionary<string, (string Id, string Hub)> _negotiated = new();
        readonly ConcurrentDictionary<string, Connection> _live = new();
        readonly CancellationToken _stopping;

        public Hubs(CancellationToken stopping) => _stopping = stopping;

        /// <summary>Sends updateSS with the argument to every live connection of the hub (the client never asks; it only listens).</summary>
        public void Push(string hub, object argument)
        {
            var invocation = Http.Text(new { H = hub, M = "updateSS", A = new[] { argument } });
            foreach (var c in _live.Values.Where(c => c.Hub == hub))
                c.Out.Writer.TryWrite(invocation);
        }

        public void Map(WebApplication app)
        {
            // HubConnection("https://host/hnx/signalr/hubs") appends /signalr, so the client calls .../signalr/hubs/signalr/<action>.
            app.Map("/{host}/{market}/signalr/hubs/signalr/{action}", Handle);
            app.Map("/{host}/{market}/signalr/{action}", Handle);
        }

        async Task Handle(HttpContext ctx, string host, string market, string action)
        {
            if (!HubByPath.TryGetValue(host + "/" + market, out var hub))
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            var q = ctx.Request.Query;
            var token = q["connectionToken"].FirstOrDefault();
            var transport = q["transport"].FirstOrDefault();
            switch (action.ToLowerInvariant())
            {
                case "negotiate":
                    var id = Guid.NewGuid().ToString();
                    var newToken = Guid.NewGuid().ToString("N") + ":" + id;
                    _negotiated[newToken] = (id, hub);
                    await Write(ctx, new
                    {
                        Url = $"/{market}/signalr/hubs/signalr", ConnectionToken = newToken, ConnectionId = id, KeepAliveTimeout = 20.0, DisconnectTimeout = 30.0,
                        ConnectionTimeout = 110.0, TryWebSockets = false, ProtocolVersion = "1.5", TransportConnectTimeout = 5.0, LongPollDelay = 0.0
                    });
                    return;
                case "start":
                    await Write(ctx, new { Response = "started" });
                    return;
                case "ping":
                    await Write(ctx, new { Response = "pong" });
                    return;
                case "send":
                    // No hub method is served; the invocation is answered with its id and no result.
                    var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : null;
                    string invocationId = "0";
                    try
                    {
                        using var doc = JsonDocument.Parse(form?["data"].FirstOrDefault() ?? "{}");
                        if (doc.RootElement.TryGetProperty("I", out var i)) invocationId = i.ToString();
                    }
                    catch (JsonException) { }
                    await Write(ctx, new { I = invocationId });
                    return;
                case "abort":
                    if (token != null && _live.TryRemove(token, out var gone)) gone.Aborted.Cancel();
                    return;
                case "connect":
                case "reconnect":
                case "poll":
                    if (token == null || !_negotiated.TryGetValue(token, out var known))
                    {
                        ctx.Response.StatusCode = 400;
                        await ctx.Response.WriteAsync("unknown connection token");
                        return;
                    }
                    var conn = _live.GetOrAdd(token, t => new Connection { Id = known.Id, Token = t, Hub = known.Hub });
                    if (transport == "serverSentEvents")
                        await Stream(ctx, conn);
                    else if (transport == "longPolling")
                        await Poll(ctx, conn, action == "connect");
                    else
                        ctx.Response.StatusCode = 400;
                    return;
                default:
                    ctx.Response.StatusCode = 404;
                    return;
            }
        }

        static Task Write(HttpContext ctx, object o)
        {
            ctx.Response.ContentType = "application/json; charset=utf-8";
            return ctx.Response.WriteAsync(Http.Text(o));
        }

        static string Frame(Connection c, IEnumerable<string> invocations, bool init = false) =>
            $"{{\"C\":\"{Interlocked.Increment(ref c.Sent)}\"{(init ? ",\"S\":1" : "")},\"M\":[{string.Join(",", invocations)}]}}";

        /// <summary>text/event-stream: "initialized", the init frame (S:1), then one frame a message and "{}" as keep-alive.</summary>
        async Task Stream(HttpContext ctx, Connection c)
        {
            ctx.Features.Get<IHttpResponseBodyFeature>()?.DisableBuffering();
            ctx.Response.ContentType = "text/event-stream";
            ctx.Response.Headers.CacheControl = "no-cache";
            using var done = CancellationTokenSource.CreateLinkedTokenSource(ctx.RequestAborted, c.Aborted.Token, _stopping);
            try
            {
                await ctx.Response.WriteAsync("data: initialized\n\n", done.Token);
                await ctx.Response.WriteAsync($"data: {Frame(c, Array.Empty<string>(), init: true)}\n\n", done.Token);
                await ctx.Response.Body.FlushAsync(done.Token);
                while (!done.IsCancellationRequested)
                {
                    var batch = await Next(c, done.Token);
                    await ctx.Response.WriteAsync(batch.Count == 0 ? "data: {}\n\n" : string.Concat(batch.Select(m => $"data: {Frame(c, new[] { m })}\n\n")), done.Token);
                    await ctx.Response.Body.FlushAsync(done.Token);
                }
            }
            catch (OperationCanceledException) { }
            finally
            {
                if (_live.TryGetValue(c.Token, out var current) && current == c) _live.TryRemove(c.Token, out _);
            }
        }

        /// <summary>Long polling: connect answers the init frame at once; each poll waits for messages (or the keep-alive period).</summary>
        async Task Poll(HttpContext ctx, Connection c, bool connect)
        {
            if (connect)
            {
                ctx.Response.ContentType = "application/json; charset=utf-8";
                await ctx.Response.WriteAsync(Frame(c, Array.Empty<string>(), init: true));
                return;
            }
            using var done = CancellationTokenSource.CreateLinkedTokenSource(ctx.RequestAborted, c.Aborted.Token, _stopping);
            try
            {
                var batch = await Next(c, done.Token);
                ctx.Response.ContentType = "application/json; charset=utf-8";
                await ctx.Response.WriteAsync(Frame(c, batch), done.Token);
            }
            catch (OperationCanceledException) { }
        }

        /// <summary>The messages waiting, or none after the keep-alive period.</summary>
        static async Task<List<string>> Next(Connection c, CancellationToken token)
        {
            var batch = new List<string>();
            using var wait = CancellationTokenSource.CreateLinkedTokenSource(token);
            wait.CancelAfter(KeepAlive);
            try
            {
                await c.Out.Reader.WaitToReadAsync(wait.Token);
            }
            catch (OperationCanceledException) when (!token.IsCancellationRequested) { }
            while (c.Out.Reader.TryRead(out var m)) batch.Add(m);
            return batch;
        }
    }
}
