using System;
using GalraVo.Configurations;
using GalraVo.Helpers;
using Prism.Mvvm;
using Xamarin.Forms;

namespace GalraVo.Models.Dto
{
    /// <summary>
    /// One market index as text (value, change, volume, value traded and up/equal/down counts) with
    /// the display state of its list row.
    /// </summary>
    public class IndexDto : BindableBase
    {
        private string _indexCode;
        private string _indexValue;
        private string _totalQty;
        private string _totalValue;
        private string _change;
        private string _changePercent;
        private string _countInc;
        private string _countEqual;
        private string _countDown;
        private bool _isVisibleChange;
        private bool _isVisibleQuantity;
        private bool _isSaveModelIndex;
        private ImageSource _imageStarSource;
        private bool _isIndexValue;
        private bool _isChange;
        private bool _isChangePercent;
        private bool _isTotalValue;

        public string IndexCode
        {
            get => _indexCode;
            set
            {
                if (SetProperty(ref _indexCode, value))
                    RaisePropertyChanged(nameof(IndexCodeChange));
            }
        }

        public string IndexValue
        {
            get => _indexValue;
            set
            {
                var old = _indexValue;
                if (!SetProperty(ref _indexValue, value)) return;
                RaisePropertyChanged(nameof(MarketIndex));
                if (old != null) Highlight(v => IsIndexValue = v);
            }
        }

        public string TotalQty
        {
            get => _totalQty;
            set
            {
                if (SetProperty(ref _totalQty, value))
                    RaisePropertyChanged(nameof(TotalQttyIndex));
            }
        }

        public string TotalValue
        {
            get => _totalValue;
            set
            {
                var old = _totalValue;
                if (!SetProperty(ref _totalValue, value)) return;
                RaisePropertyChanged(nameof(TotalValueIndex));
                if (old != null) Highlight(v => IsTotalValue = v);
            }
        }

        public string Change
        {
            get => _change;
            set
            {
                var old = _change;
                if (!SetProperty(ref _change, value)) return;
                RaisePropertyChanged(nameof(ChangeValue));
                RaisePropertyChanged(nameof(ChangeColor));
                RaisePropertyChanged(nameof(ChangeIndex));
                RaisePropertyChanged(nameof(ChangeIndexValue));
                RaisePropertyChanged(nameof(ArrowIndex));
                if (old != null) Highlight(v => IsChange = v);
            }
        }

        public string ChangePercent
        {
            get => _changePercent;
            set
            {
                var old = _changePercent;
                if (!SetProperty(ref _changePercent, value)) return;
                RaisePropertyChanged(nameof(ChangePctIndex));
                if (old != null) Highlight(v => IsChangePercent = v);
            }
        }

        public string CountInc
        {
            get => _countInc;
            set => SetProperty(ref _countInc, value);
        }

        public string CountEqual
        {
            get => _countEqual;
            set => SetProperty(ref _countEqual, value);
        }

        public string CountDown
        {
            get => _countDown;
            set => SetProperty(ref _countDown, value);
        }

        public string IndexCodeChange => IndexCode?.ToUpper() == "VNI" ? "VNINDEX" : IndexCode;

        public double ChangeValue => NumberHelpers.ConvertToDouble(Change);

        public Color ChangeColor => ChangeValue > 0
            ? AppConstants.ColorConstants.ColorPriceUp
            : ChangeValue < 0
                ? AppConstants.ColorConstants.ColorPriceDown
                : AppConstants.ColorConstants.ColorRefPrice;

        public string MarketIndex => IndexValue;

        public string ChangeIndex => Change;

        public string ChangePctIndex => ChangePercent;

        public string TotalQttyIndex => TotalQty;

        public string TotalValueIndex => TotalValue;

        public double ChangeIndexValue => ChangeValue;

        public string ArrowIndex => ChangeValue > 0 ? "▲" : ChangeValue < 0 ? "▼" : "■";

        public bool IsVisibleChange
        {
            get => _isVisibleChange;
            set
            {
                if (SetProperty(ref _isVisibleChange, value))
                    RaisePropertyChanged(nameof(IsVisibleChangePct));
            }
        }

        public bool IsVisibleChangePct => !IsVisibleChange;

        public bool IsVisibleQuantity
        {
            get => _isVisibleQuantity;
            set
            {
                if (SetProperty(ref _isVisibleQuantity, value))
                    RaisePropertyChanged(nameof(IsVisibleValue));
            }
        }

        public bool IsVisibleValue => !IsVisibleQuantity;

        public bool IsSaveModelIndex
        {
            get => _isSaveModelIndex;
            set => SetProperty(ref _isSaveModelIndex, value);
        }

        public ImageSource ImageStarSource
        {
            get => _imageStarSource;
            set => SetProperty(ref _imageStarSource, value);
        }

        public bool IsIndexValue
        {
            get => _isIndexValue;
            set => SetProperty(ref _isIndexValue, value);
        }

        public bool IsChange
        {
            get => _isChange;
            set => SetProperty(ref _isChange, value);
        }

        public bool IsChangePercent
        {
            get => _isChangePercent;
            set => SetProperty(ref _isChangePercent, value);
        }

        public bool IsTotalValue
        {
            get => _isTotalValue;
            set => SetProperty(ref _isTotalValue, value);
        }

        private static void Highlight(Action<bool> setFlag)
        {
            setFlag(true);
            try
            {
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    setFlag(false);
                    return false;
                });
            }
            catch (InvalidOperationException)
            {
                setFlag(false);
            }
        }
    }
}
