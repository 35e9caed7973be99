/*
 * Holds the futures gateway's base URL and, in a nested Controller, the relative API paths. Each
 * path carries its own version segment, which is v2 only for OrderTemplate.
 */
namespace GalraVo.Configurations
{
    public class FuturesGatewaySettings
    {
        public string BaseUrl => "https://futures-gateway.example/fg/";

        public static FuturesGatewaySettings Instance { get; } = new FuturesGatewaySettings();

        public class Controller
        {
            public string Transfer => $"api/gateway/v1/transfer";

            public string Info => $"api/gateway/v1/info";

            public string OrderTemplate => $"api/gateway/v2/ordertemplate";

            /// <summary>
            /// Get-only properties are set once per Controller, while the =&gt; ones are
            /// re-evaluated on every read; both yield fixed strings.
            /// </summary>
            public string Cache { get; } = $"api/gateway/v1/cache";

            public string Form { get; } = $"api/gateway/v1/form";

            public string Report { get; } = $"api/gateway/v1/report";
        }

        public Controller Controllers { get; } = new Controller();

    }
}
