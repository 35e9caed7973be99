using Prism.Mvvm;

namespace GalraVo.Models
{
    /// <summary>
    /// Bindable base of order rows, holding whether the row is a buy.
    /// </summary>
    public class ItemModel : BindableBase
    {
        private bool _isBuy;

        public bool IsBuy
        {
            get => _isBuy;
            set => SetProperty(ref _isBuy, value);
        }
    }
}
