/*
 * Bindable view model that holds three futures account amounts as raw strings and reformats them
 * as whole numbers each time they are read.
 */
using GalraVo.Configurations;
using GalraVo.Helpers;
using Prism.Mvvm;

namespace GalraVo.Models
{
    public class AssetFuture: BindableBase
    {
        private string _dfpts;
        private string _dvsd;
        private string _profitLoss;
        public string ClientCode { get; set; }
        public string DFPTS { get
            {
                // The getter returns a different string from the one that was set. The stored text
                // goes through ConvertToDouble and then N0 formatting, so with an English culture
                // a parsed 1234567.6 reads back as "1,234,568".
                return _dfpts.ConvertToDouble().ToString("N0", AppSettings.EnglishCultureInfo);
            }
            set
            {
                SetProperty(ref _dfpts,value);
            }
        }
        public string DVSD
        {
            get
            {
                return _dvsd.ConvertToDouble().ToString("N0", AppSettings.EnglishCultureInfo);
            }
            set
            {
                SetProperty(ref _dvsd, value);
            }
        }
        public string ProfitLoss
        {
            get
            {
                return _profitLoss.ConvertToDouble().ToString("N0", AppSettings.EnglishCultureInfo);
            }
            set
            {
                SetProperty(ref _profitLoss, value);
            }
        }
    }
}
