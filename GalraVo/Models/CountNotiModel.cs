/*
 * Bindable badge state whose three properties each raise change notification through Prism's
 * SetProperty, but only when assigned a value different from the current one.
 */
using Prism.Mvvm;
using Xamarin.Forms;

namespace GalraVo.Models
{
    public class CountNotiModel : BindableBase
    {
        private string _countNotification;
        public string CountNotification
        {
            get { return _countNotification; }
            set { SetProperty(ref _countNotification, value); }
        }

        /// <summary>
        /// Point here is the Xamarin.Forms type, not System.Drawing.
        /// </summary>
        private Point _offsetBadge;
        public Point OffsetBadge
        {
            get { return _offsetBadge; }
            set { SetProperty(ref _offsetBadge, value); }
        }

        private bool _isCheckCount;
        public bool IsCheckCount
        {
            get { return _isCheckCount; }
            set { SetProperty(ref _isCheckCount, value); }
        }
    }
}
