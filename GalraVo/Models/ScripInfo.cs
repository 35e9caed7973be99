namespace GalraVo.Models
{
    /// <summary>
    /// Stock reference data. Prices are kept as strings, so parse them before comparing or
    /// calculating.
    /// </summary>
    public class ScripInfo
    {
        /// <summary>
        /// Mã chứng khoán
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// Giá tham chiếu
        /// </summary>
        public string BasicPrice { get; set; }

        /// <summary>
        /// Giá trần
        /// </summary>
        public string CeilingPrice { get; set; }

        /// <summary>
        /// Giá sàn
        /// </summary>
        public string FloorPrice { get; set; }

        /// <summary>
        /// Sàn giao dịch
        /// </summary>
        public string Exchange { get; set; }

        /// <summary>
        /// Name variants sit side by side, one per language suffix.
        /// </summary>
        public string ScripName { get; set; }

        public string ScripNameEN { get; set; }

        public string ScripNameJP { get; set; }
        public string StockType { get; set; }
    }
}
