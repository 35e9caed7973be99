/*
 * Shows a stock detail screen whose real content is built only when the page first becomes active
 * under Prism's IActiveAware. On that first activation it puts a StockDetailView in place and
 * looks up three named child views from it. The tap handlers toggle the menu and stock list
 * panels, and opening either one closes the other. The back button is swallowed, while screen
 * orientation and the navigation bar follow static flags on App.
 */
using System;
using System.Collections.Generic;
using GalraVo.Core;
using Prism;
using Prism.Commands;
using Prism.Mvvm;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace GalraVo.Views.Info
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockDetailPage : ContentPage, IActiveAware
    {
        /// <summary>
        /// Created on first activation. Until then the three layout fields below stay null, and
        /// every handler checks for null before touching them.
        /// </summary>
        private StockDetailView _stockDetailView;

        private View _menuLayout;
        private View _listStockLayout;
        private View _moneyBar;
        
        private bool _isActive;
        /// <summary>
        /// Set once the deferred view has been scheduled, so that later activations (IsActive going
        /// false and then true again) do not rebuild the content.
        /// </summary>
        private bool _isFirst;

        public StockDetailPage()
        {
            InitializeComponent();

            MoneyBarVisibilityChanged(null, null);
            
            // Runs on each change of IsActive, but only the first change to true passes the check.
            IsActiveChanged += (s, e) =>
            {
                if (_isActive && !_isFirst)
                {
                    _isFirst = true;
                    
                    // A one-shot 100 ms timer builds the view after the activation call returns;
                    // returning false from the callback stops the timer after one run.
                    Device.StartTimer(new TimeSpan(0,0,0,0,100), () =>
                    {
                        _stockDetailView = new StockDetailView();
                        
                        Content = _stockDetailView;
                        
                        // FindByName searches the view's XAML namescope. A missing name casts to
                        // null, which the handlers then skip.
                        _menuLayout = (View)_stockDetailView.FindByName("MenuLayout");
                        _listStockLayout = (View)_stockDetailView.FindByName("ListStockLayout");
                        _moneyBar = (View)_stockDetailView.FindByName("MoneyBar");
                        return false;
                    });
                }
            };
        }
        
        /// <summary>
        /// Hiện / ẩn tấm màn hình
        /// </summary>
        private void MoneyBarVisibilityChanged(object sender, EventArgs e)
        {
            // Nếu trên ngắn màn hình đang hiện thì ẩn đi
            if (_menuLayout != null && _menuLayout.IsVisible)
            {
                _menuLayout.IsVisible = false;
            }
            
            if (_listStockLayout != null && _listStockLayout.IsVisible)
            {
                _listStockLayout.IsVisible = false;
            }
        }
        
        /// <summary>
        /// Click icon List Stock Code
        /// </summary>
        private void ClickIconListStock_Tapped(object sender, EventArgs e)
        {
            // Toggles the list panel, then closes the menu so this tap never leaves both panels
            // open.
            if (_listStockLayout != null)
            {
                if (_listStockLayout.IsVisible)
                {
                    _listStockLayout.IsVisible = false;
                }
                else
                {
                    _listStockLayout.IsVisible = true;
                }
            }

            // Nếu trên ngắn màn hình đang hiện thì ẩn đi
            if (_menuLayout != null && _menuLayout.IsVisible)
            {
                _menuLayout.IsVisible = false;
            }
        }

        /// <summary>
        /// Click icon Menu
        /// </summary>
        private void ClickIconMenu_Tapped(object sender, EventArgs e)
        {
            // Mirrors the list handler: toggles the menu, then closes the list.
            if (_menuLayout != null)
            {
                if (_menuLayout.IsVisible)
                {
                    _menuLayout.IsVisible = false;
                }
                else
                {
                    _menuLayout.IsVisible = true;
                }
            }
            
            if (_listStockLayout != null && _listStockLayout.IsVisible)
            {
                _listStockLayout.IsVisible = false;
            }
        }
        
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the hardware back button does not
            // pop this page.
            return true;
        }
        
        public event EventHandler IsActiveChanged;
        public bool IsActive
        {
            get => _isActive;
            set
            {
                // Raises IsActiveChanged only on a real change, so setting the same value twice
                // does not trigger the deferred load again.
                if (_isActive != value)
                {
                    _isActive = value;
                    IsActiveChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            // Orientation is forced on every appearance from a static App flag, through the
            // platform IOrientationHandler registered with DependencyService.
            if (App.IsViewChartStockDetail)
            {
                DependencyService.Get<IOrientationHandler>().ForceLandscape();
            }
            else
            {
                DependencyService.Get<IOrientationHandler>().ForcePortrait();
            }
        }
        
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Checked on every layout pass. The bar is hidden only when App.IsHidden is set and
            // the page is wider than it is tall: 800x400 hides it, while 400x800 shows it.
            if (App.IsHidden && width > height)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                NavigationPage.SetHasNavigationBar(this, true);
            }
        }
    }
}
