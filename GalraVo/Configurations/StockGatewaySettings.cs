/*
 * Holds the stock gateway's base URL and one shared version prefix. The nested Controller holds
 * bare path segments with no version, unlike the futures settings, where each path carries its
 * own.
 */
using System;
namespace GalraVo.Configurations
{
    public class StockGatewaySettings
    {
        public string BaseUrl { get; } = "https://stock-gateway.example/sg/";

        public string ApiVersionPathPrefix { get; } = "api/gateway/v1/";


        /// <summary>
        /// Created once at type initialization; the public constructor still allows other
        /// instances, which hold the same values.
        /// </summary>
        public static StockGatewaySettings Instance { get; } = new StockGatewaySettings(); 

        public class Controller
        {
            public string Transfer => $"transfer";

            public string Account { get; } = $"account";
            public string Cache { get; } = $"Cache";
            public string Report { get; } = $"report";
            public string Trade { get; } = $"trade";
            public string Margin { get; } = $"margin";
            public string MarketWatch { get; } = $"mw";
            public string MarPro { get; } = $"marpro";
            public string OddLot { get; } = $"oddlot";
            public string Version { get; } = $"version";
            public string Chart { get; } = $"chart";
            public string Shovel { get; } = $"shovel";
            public string Notification { get; } = $"notification";

        }

        public Controller Controllers { get; } = new Controller();
    }
}
