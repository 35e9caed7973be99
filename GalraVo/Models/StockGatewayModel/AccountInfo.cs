namespace GalraVo.Models.StockGatewayModel
{
    /// <summary>
    /// What the stock gateway's account endpoints return: the logged-in client and its tokens,
    /// session state, trading password mode and first-login state.
    /// </summary>
    public class AccountInfo
    {
        public string ClientCode { get; set; }

        public string ClientName { get; set; }

        public string Token { get; set; }

        public string SessionToken { get; set; }

        public string Jwt { get; set; }

        public int ErrorCode { get; set; }

        public string ErrorMessage { get; set; }

        public bool IsCheckSessionSuccess { get; set; }

        public bool IsRsaTokenTradingPassword { get; set; }

        public int TradingPass1By1 { get; set; }

        public int CheckPass2 { get; set; }

        public int CheckTradingPassword { get; set; }

        public bool IsFirstLogin { get; set; }

        public int RsaToken { get; set; }

        public int Areason { get; set; }
    }
}
