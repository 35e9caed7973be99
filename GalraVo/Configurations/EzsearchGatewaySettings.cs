/*
 * Offers a shared singleton that returns the search gateway base address, its API path segment and
 * controller names as fixed strings.
 */
namespace GalraVo.Configurations
{
    public class EzsearchGatewaySettings
    {
        public EzsearchGatewaySettings()
        {
        }
        public static EzsearchGatewaySettings Instance { get; } = new EzsearchGatewaySettings();

        public Controller Controllers { get; } = new Controller();
        public string EzSearchUrl => "http://gateway.broker.example/";

        public string EzsearchApi => "ezs/";
        public class Controller
        {
            public string CompanyFinancialApi => "CompanyFinancialApi";
        }
    }
}
