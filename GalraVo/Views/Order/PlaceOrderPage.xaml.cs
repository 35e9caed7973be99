/*
 * Builds the order view lazily the first time this page becomes active, then hands it the page's
 * appearing, disappearing and tap events. Each change of IsActive adds or removes MessagingCenter
 * subscriptions. Activating registers the view's own messages plus two focus requests for entries
 * in the condition-order view, and deactivating unsubscribes them. On Android the view is created
 * a short time later on a one-shot timer. OnAppearing also locks the screen to portrait unless
 * App.IsViewChartStockDetail is set.
 */
using System;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism;
using Prism.AppModel;
using Prism.Navigation;

namespace GalraVo.Views.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaceOrderPage : ContentPage, IActiveAware
    {
        bool _isActive;
        /// <summary>
        /// Becomes true once the view has been created, so later activations only re-register
        /// messages instead of building a new view.
        /// </summary>
        bool _isFirst;
        PlaceOrderView _placeOrderView = null;
        /// <summary>
        /// While the page is active, only the first OnAppearing after each OnDisappearing reaches
        /// the view.
        /// </summary>
        bool _isAppear = false;
        public event System.EventHandler IsActiveChanged;
        /// <summary>
        /// The handler fires only when the value really changes, so setting the same value twice
        /// does not subscribe twice.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    IsActiveChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public PlaceOrderPage()
        {
            InitializeComponent();
            // On the first activation the view is built, on later activations only messages are
            // re-registered, and on deactivation they are removed.
            IsActiveChanged += (s, e) =>
            {
                if (_isActive)
                {
                    if (!_isFirst)
                    {
                        _isFirst = true;
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            // Returning false stops the timer after one tick. OnAppearingView is
                            // called here because any OnAppearing that ran before the view existed
                            // skipped it on the null check.
                            Device.StartTimer(TimeSpan.FromMilliseconds(10),
                                              () =>
                                              {
                                                  _placeOrderView = new PlaceOrderView();
                                                  Content = _placeOrderView;
                                                  RegisterMessagingCenter();
                                                  _placeOrderView.OnAppearingView();
                                                  return false;
                                              });
                        }
                        else
                        {
                            // On other platforms the view is built at once, and OnAppearingView is
                            // left to the next OnAppearing.
                            _placeOrderView = new PlaceOrderView();
                            Content = _placeOrderView;
                            RegisterMessagingCenter();
                        }
                    }
                    else
                    {
                        RegisterMessagingCenter();
                    }
                }
                else
                {
                    UnRegisterMessagingCenter();
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // When the page is not active this guard is skipped, so every OnAppearing call reaches
            // the view.
            if (_isActive)
            {
                if (_isAppear) return;
                _isAppear = true;
            }

            if (_placeOrderView != null)
            {
                _placeOrderView.OnAppearingView();
            }

            //方向鎖定為PORTRAIT
            if (!App.IsViewChartStockDetail)
            {
                DependencyService.Get<IOrientationHandler>().ForcePortrait();
            }
        }

        /// <summary>
        /// This and the tap handler do nothing until the view has been built.
        /// </summary>
        private void MoneyBarVisibilityChanged(object sender, EventArgs e)
        {
            if (_placeOrderView != null)
            {
                _placeOrderView.MoneyBarVisibilityChanged();
            }
        }

        private void ClickIconMenu_Tapped(object sender, EventArgs e)
        {
            if (_placeOrderView != null)
            {
                _placeOrderView.ClickIconMenu_Tapped();
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing the flag lets the next OnAppearing reach the view again.
            _isAppear = false;

            if (_placeOrderView != null)
            {
                _placeOrderView.OnDisappearingView();
            }
        }

        void RegisterMessagingCenter()
        {
            _placeOrderView?.RegisterMessagingCenter();
            // If the order view has no element with this name, neither focus subscription is made.
            var conditionOrderView = _placeOrderView?.FindByName("ConditionOrderView");
            if (conditionOrderView != null)
            {
                // The page's App instance is used both as subscriber and sender filter, matching
                // the Unsubscribe calls below.
                MessagingCenter.Subscribe<App>(Application.Current as App, "ConditionOrderFocusPassword", (sender) =>
                {
                    // The entry is named inside the ConditionOrderView this container holds; its
                    // own FindByName would look in the order view's names instead.
                    var view = (conditionOrderView as ContentView)?.Content;
                    var passwordEntry = (Entry)view?.FindByName("PasswordEntry");
                    // Focusing is posted to the main thread because the message callback may run
                    // on another thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        passwordEntry?.Focus();
                    });
                });

                MessagingCenter.Subscribe<App>(Application.Current as App, "RequestFocusActivateTriggerPrice", (sender) =>
                {
                    var view = (conditionOrderView as ContentView)?.Content;
                    var entry = (Entry)view?.FindByName("ActivateTriggerPriceEntry");
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        entry?.Focus();
                    });
                });
            }
        }

        void UnRegisterMessagingCenter()
        {
            // Removes the two ParameterConstant messages as well as the two focus messages
            // subscribed above, all keyed on the current App instance.
            MessagingCenter.Unsubscribe<App>(Application.Current as App, ParameterConstant.OrderpageRequestFocusPassword);
            MessagingCenter.Unsubscribe<App>(Application.Current as App, ParameterConstant.OrderpageRequestFocusQuantity);
            MessagingCenter.Unsubscribe<App>(Application.Current as App, "ConditionOrderFocusPassword");
            MessagingCenter.Unsubscribe<App>(Application.Current as App, "RequestFocusActivateTriggerPrice");
        }
    }
}
