/*
 * Bindable holder for three account amounts as doubles, each raising change notification through
 * SetProperty when it changes.
 */
using GalraVo.Models.Dto;
using Prism.Mvvm;

namespace GalraVo.Models
{
    public class MoneyDataModel : BindableBase
    {
        /// <summary>
        /// Backing field for the DFPTS property; SetProperty stores into it by reference.
        /// </summary>
        private double dFENNEVO;
        public double DFPTS
        {
            get { return dFENNEVO; }
            set { SetProperty(ref dFENNEVO, value); }
        }

        private double dVSD;
        public double DVSD
        {
            get { return dVSD; }
            set { SetProperty(ref dVSD, value); }
        }

        private double profitLoss;
        public double ProfitLoss
        {
            get { return profitLoss; }
            set { SetProperty(ref profitLoss, value); }
        }
    }
}
