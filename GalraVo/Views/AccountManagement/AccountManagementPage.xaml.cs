/*
 * Builds the account management content lazily: the first time IsActive becomes true, a
 * half-second timer swaps in an AccountManagementView. The IsActive setter raises IsActiveChanged
 * only when the value changes, and _isFirst keeps the view from being built more than once. On iOS
 * the page pads itself by the safe-area insets, except at the bottom.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Prism.Navigation;
using Prism;
using Syncfusion.SfComboBox.XForms;

namespace GalraVo.Views.AccountManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountManagementPage : ContentPage, IActiveAware
    {
        public AccountManagementPage()
        {
            InitializeComponent();

            IsActiveChanged += (s, e) =>
            {
                if (_isActive && !_isFirst)
                {
                    // The flag is set before the timer starts, so later activations never schedule
                    // a second view.
                    _isFirst = true;
                    Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
                    {
                        Content = new AccountManagementView();
                        // Returning false stops the timer after its first tick.
                        return false;
                    });
                }
            };
        }


        protected override bool OnBackButtonPressed()
        {
            App.IsActiveAccountManagementPage = false;
            return base.OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.iOS)
            {
                var padding = On<iOS>().SafeAreaInsets();
                // Only the bottom inset is dropped; top, left and right still apply.
                padding.Bottom = 0;
                Padding = padding;
            }
        }

        private bool _isActive;
        private bool _isFirst;

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    IsActiveChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler IsActiveChanged;
    }
}
