using Prism.Mvvm;

namespace GalraVo.Models.Dto
{
    /// <summary>
    /// A saved order template as the gateway lists it; bindable because list rows are updated in
    /// place.
    /// </summary>
    public class OrderTemplateModel : BindableBase
    {
        private string _symbol;
        private string _clientCode;
        private string _orderType;
        private string _quantity;
        private string _price;
        private string _profitNo;
        private string _lossNo;
        private string _spread;
        private string _col7;
        private string _col8;
        private string _col9;
        private long _score;
        private long _errorCode;

        public string Symbol { get => _symbol; set => SetProperty(ref _symbol, value); }
        public string ClientCode { get => _clientCode; set => SetProperty(ref _clientCode, value); }
        public string OrderType { get => _orderType; set => SetProperty(ref _orderType, value); }
        public string Quantity { get => _quantity; set => SetProperty(ref _quantity, value); }
        public string Price { get => _price; set => SetProperty(ref _price, value); }
        public string ProfitNo { get => _profitNo; set => SetProperty(ref _profitNo, value); }
        public string LossNo { get => _lossNo; set => SetProperty(ref _lossNo, value); }
        public string Spread { get => _spread; set => SetProperty(ref _spread, value); }
        public string Col7 { get => _col7; set => SetProperty(ref _col7, value); }
        public string Col8 { get => _col8; set => SetProperty(ref _col8, value); }
        public string Col9 { get => _col9; set => SetProperty(ref _col9, value); }

        /// <summary>
        /// Id of the template; sent back as text to delete or reorder it.
        /// </summary>
        public long Score { get => _score; set => SetProperty(ref _score, value); }

        /// <summary>
        /// 0 when the last save succeeded.
        /// </summary>
        public long ErrorCode { get => _errorCode; set => SetProperty(ref _errorCode, value); }
    }
}
