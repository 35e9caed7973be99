namespace GalraVo.Models.Notification
{
    /// <summary>
    /// Values come in ranges, with 2000 codes for one app and 6000 codes for the futures app; a new
    /// type needs its own unused number.
    /// </summary>
    public enum NotificationType
    {
        Other = 0,                  /// default

        SuccessfulOrderMatching = 1,        /// Lệnh Khớp

        TransferMoneySuccessfully = 2,      /// ck thành công

        BalanceAtTheBeginningOfTheDay = 3,  /// Sổ dư đầu ngày : SoDuDauNgay

        /// <summary>
        /// Declared out of numeric order, so the order of the members here does not follow their
        /// values.
        /// </summary>
        UpdateSystemTra = 8000,              /// Thông báo nâng cấp hệ thống Y1

        UpdateSystemFu = 9000,              ///Thông báo nâng cấp hệ thống

        PayMoneyTra = 2000,                 /// Tiền chuyển vào Y2

        WithdrawMoneyTra = 2001,            /// Rút tiền ra ngoài Y3

        PayMoneyFu = 6000,                  /// Nộp tiền vào

        WithdrawMoneyFu = 6001,             /// Rút tiền

        InvestmentReport = 9400             /// THÔNG TIN CHIẾN DỊCH ĐẦU TƯ
    }
}
