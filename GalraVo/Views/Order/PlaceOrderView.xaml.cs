/*
 * Code-behind for the order view: it drives a slide-up panel, flashes tapped fields and builds two
 * sub-views on demand. OnAppearingView takes the view model from BindingContext, then wires the
 * panel drag for the current platform. On iOS an Rx subscription moves the panel's Y constraint
 * and snaps it to one of three stops. On Android a plain handler clamps TranslationY. It also
 * subscribes to refresh messages that reload order positions, and OnDisappearingView undoes each
 * of these steps and puts the panel back in its closed position.
 */
using System;
using GalraVo.ViewModels.Order;
using System.Reactive.Linq;
using GalraVo.ViewModels.Sliders.ModifyOrder;
using static GalraVo.Configurations.AppConstants;
using Xamarin.CommunityToolkit.UI.Views;
using System.Reactive.Disposables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;

namespace GalraVo.Views.Order
{
	public partial class PlaceOrderView : ContentView
	{
        /// <summary>
        /// Handles each iOS pan update. Started records the panel's Y, Running moves it with the
        /// finger, and Completed snaps it to a stop chosen by the last drag direction. Example with
        /// Height 800 (stops 50, 470, 750): a downward drag released at Y 400 snaps to 470 with
        /// content height 280; released at Y 600 it snaps to 750 with content height 750.
        /// </summary>
        private void PanGestureRecognizer_iOS(System.Reactive.EventPattern<Xamarin.Forms.PanUpdatedEventArgs> x)
        {
            var e = x.EventArgs;

            // Stops are recomputed on every event so they follow the view's current Height.
            SetValuePropY();

            switch (e.StatusType)
            {
                case Xamarin.Forms.GestureStatus.Started:
                    layoutBoundsHeight = SlidePanel.Y;
                    break;

                case Xamarin.Forms.GestureStatus.Running:
                    // TotalY is measured from the drag start, so a drag that goes down and then
                    // back above its start counts as upward.
                    direction = (e.TotalY > 0) ? 1 : -1;
                    // The candidate Y is the drag start plus the total offset.
                    var total = layoutBoundsHeight + e.TotalY;
                    // The bounds are strict: a move that would reach or pass a stop is ignored, so
                    // the panel stays at its last accepted Y instead of being clamped.
                    if (total > layoutPropHeightMin && total < layoutPropHeightMax)
                    {
                        Xamarin.Forms.RelativeLayout.SetYConstraint(SlidePanel, Xamarin.Forms.Constraint.Constant(total));
                    }
                    break;

                case Xamarin.Forms.GestureStatus.Completed:

                    // The snap is posted to the main thread and decided from the panel's Y at that
                    // moment.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        if (direction > 0)
                        {
                            if (SlidePanel.Y < layoutProHeightMedium)
                            {
                                Xamarin.Forms.RelativeLayout.SetYConstraint(SlidePanel, Xamarin.Forms.Constraint.Constant(layoutProHeightMedium));
                                // The middle stop gives the inner content a fixed height of 280;
                                // both end stops give it the view's height minus 50.
                                this.SlidePanel.FindByName<ContentView>("ContentSlide").HeightRequest = 280;
                                PreProY = layoutProHeightMedium;
                            }
                            else
                            {
                                Xamarin.Forms.RelativeLayout.SetYConstraint(SlidePanel, Xamarin.Forms.Constraint.Constant(layoutPropHeightMax));
                                this.SlidePanel.FindByName<ContentView>("ContentSlide").HeightRequest = this.Height - 50;
                                PreProY = layoutPropHeightMax;
                            }
                        }
                        else
                        {
                            // On an upward drag, a panel still below the middle stop returns to
                            // the middle stop; otherwise it goes to the top stop.
                            if (SlidePanel.Y > layoutProHeightMedium)
                            {
                                Xamarin.Forms.RelativeLayout.SetYConstraint(SlidePanel, Xamarin.Forms.Constraint.Constant(layoutProHeightMedium));
                                this.SlidePanel.FindByName<ContentView>("ContentSlide").HeightRequest = 280;
                                PreProY = layoutProHeightMedium;
                            }
                            else
                            {
                                Xamarin.Forms.RelativeLayout.SetYConstraint(SlidePanel, Xamarin.Forms.Constraint.Constant(layoutPropHeightMin));
                                this.SlidePanel.FindByName<ContentView>("ContentSlide").HeightRequest = this.Height - 50;
                                PreProY = layoutPropHeightMin;
                            }
                        }
                    });
                    break;
            }
        }

        /// <summary>
        /// Puts the panel back at its lowest position and hides the backdrop. On Android the move
        /// is an animated TranslationY change, gated so calls within 2 seconds of the last one are
        /// skipped. On iOS the Y constraint is set to the bottom stop.
        /// </summary>
        private void InitPositionSlide()
        {
            BackGroundSlidePanel.IsVisible = false;

            if (Xamarin.Forms.Device.RuntimePlatform == "Android")
            {
                MethodLockedSync(() =>
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        SetValueTranslateY();
                        await SlidePanel.TranslateTo(SlidePanel.TranslationX, _translateYMax, _during, Xamarin.Forms.Easing.Linear);

                        // Saved after the animation ends, so the next Android drag starts from the
                        // closed offset.
                        PrevtransY = this.SlidePanel.TranslationY;
                    });
                }, 2);
            }
            else
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    SetValuePropY();
                    Xamarin.Forms.RelativeLayout.SetYConstraint(SlidePanel, Xamarin.Forms.Constraint.Constant(layoutPropHeightMax));
                    PreProY = SlidePanel.Y;
                });
            }
        }

        /// <summary>
        /// The view model is cached only on the first call; a later BindingContext change is not
        /// picked up here. Each registration step returns early on the wrong platform, so only one
        /// drag path is ever active.
        /// </summary>
        public void OnAppearingView()
        {
            if (_viewModel is null)
            {
                _viewModel = (PlaceOrderPageViewModel)this.BindingContext;
            }

            InitializeObservables();
            RegisterTranslateSlider();
            SlidePanel.RegisterFocusModify();

            // MessagingCenter keys subscriptions by sender type, so the same refresh message needs
            // one subscription per sending view model.
            MessagingCenter.Subscribe<PendingOrderViewModel>(this, ParameterConstant.RefreshDataPlaceOrder, async (sender) =>
            {
                await _viewModel.GetOrderPosition();
            });

            MessagingCenter.Subscribe<ModifyOrderViewModel>(this, ParameterConstant.RefreshDataPlaceOrder, async (sender) =>
            {
                await _viewModel.GetOrderPosition();
            });
        }

        /// <summary>
        /// Reverses OnAppearingView and resets the panel, so the next appearance starts with a
        /// closed panel.
        /// </summary>
        public void OnDisappearingView()
        {
            EventSubscriptions.Clear();
            UnRegisterTranslateSlide();
            SlidePanel.UnRegisterFocusModify();
            InitPositionSlide();
            MessagingCenter.Unsubscribe<PendingOrderViewModel>(this, ParameterConstant.RefreshDataPlaceOrder);
            MessagingCenter.Unsubscribe<ModifyOrderViewModel>(this, ParameterConstant.RefreshDataPlaceOrder);
        }

        /// <summary>
        /// Sets colorLast at once, then restores colorFirst after the given seconds. Returning
        /// false makes the timer fire only once. The restored color is the one the caller passes,
        /// not the view's previous color, so callers must pass each control's resting color.
        /// </summary>
        private void ChangeBackGroundTimer(double time, Xamarin.Forms.View view, Xamarin.Forms.Color colorFirst, Xamarin.Forms.Color colorLast)
        {
            view.BackgroundColor = colorLast;
            Xamarin.Forms.Device.StartTimer(TimeSpan.FromSeconds(time), () =>
            {
                view.BackgroundColor = colorFirst;
                return false;
            });
        }

        private void BuyItem_Tapped(object sender, EventArgs e)
        {
            // A buy tap flashes the price frame, the sell stack and the tapped stack; each returns
            // to its own fixed resting color.
            ChangeBackGroundTimer(timechange, FramePrice, Xamarin.Forms.Color.White, ColorConstants.ColorFlickering);
            ChangeBackGroundTimer(timechange, StackSell, Xamarin.Forms.Color.FromHex("#F2F2F2"), ColorConstants.ColorFlickering);
            // The cast requires this handler to be attached to a StackLayout; any other sender
            // throws InvalidCastException.
            ChangeBackGroundTimer(timechange, (StackLayout)sender, Xamarin.Forms.Color.FromHex("#edf7ec"), ColorConstants.ColorFlickering);
        }

        private void SellItem_Tapped(object sender, EventArgs e)
        {
            ChangeBackGroundTimer(timechange, FramePrice, Xamarin.Forms.Color.White, ColorConstants.ColorFlickering);
            ChangeBackGroundTimer(timechange, StackBuy, Xamarin.Forms.Color.FromHex("#F2F2F2"), ColorConstants.ColorFlickering);
            ChangeBackGroundTimer(timechange, (StackLayout)sender, Xamarin.Forms.Color.FromHex("#fce8e9"), ColorConstants.ColorFlickering);
        }

        private void Quantity_Tapped(object sender, EventArgs e)
        {
            // A quantity tap flashes its stack grey and then returns it to transparent.
            ChangeBackGroundTimer(timechange, (StackLayout)sender, Xamarin.Forms.Color.Transparent, Xamarin.Forms.Color.FromHex("#C9C9C9"));
        }

        private void MaxQtt_Tapped(object sender, EventArgs e)
        {
            // The tapped label flashes white before returning to a fixed grey, while the quantity
            // frame flashes too.
            ChangeBackGroundTimer(timechange, (Xamarin.Forms.Label)sender, Xamarin.Forms.Color.FromHex("#808080"), Xamarin.Forms.Color.FromHex("#FFFFFF"));
            ChangeBackGroundTimer(timechange, FrameQuantity, Xamarin.Forms.Color.Transparent, ColorConstants.ColorFlickering);
        }

        private void RangePrice_Tapped(object sender, EventArgs e)
        {
            ChangeBackGroundTimer(timechange, (Xamarin.Forms.Label)sender, Xamarin.Forms.Color.FromHex("#FFFFFF"), ColorConstants.ColorFlickering);

            ChangeBackGroundTimer(timechange, FramePrice, Xamarin.Forms.Color.FromHex("#FFFFFF"), ColorConstants.ColorFlickering);
        }

        /// <summary>
        /// The condition sub-view is built the first time its host becomes visible. The flag
        /// prevents rebuilding, so its state survives later hide and show cycles.
        /// </summary>
        private void ConditionOrderView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IsVisible))
                return;

            if (!ConditionOrderView.IsVisible || _isFirstConditionView)
                return;

            _isFirstConditionView = true;

            ConditionOrderView.Content = new ConditionOrderView() { VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand };
        }

        /// <summary>
        /// Same lazy, build-once pattern as the condition view, applied to the template host.
        /// </summary>
        private void TemplateOrderView_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IsVisible))
                return;

            if (!TemplateOrderView.IsVisible || _isFirstTemplateView)
                return;

            _isFirstTemplateView = true;

            TemplateOrderView.Content = new TemplateOrderView() { VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand };
        }

        void Expand_Click(System.Object sender, System.EventArgs e)
        {
            Expander.IsExpanded = !Expander.IsExpanded;
        }

        private void OrderType_Click(object sender, EventArgs e)
        {
            ChangeBackGroundTimer(timechange, FramePrice, Xamarin.Forms.Color.Transparent, ColorConstants.ColorFlickering);
        }

        #region Members the code above calls (defined nowhere before)
        private PlaceOrderPageViewModel _viewModel;
        private bool _isFirstConditionView;
        private bool _isFirstTemplateView;
        /// <summary>
        /// Set by MethodLockedSync and cleared only by its timer.
        /// </summary>
        private bool _isMethodLocked;

        /// <summary>
        /// Seconds a tapped field stays highlighted.
        /// </summary>
        private readonly double timechange = 0.1;

        // The quick panel's drag: the direction of the last move, the panel's Y when the drag
        // started, its three resting places (top, middle, bottom) and where it rests now.
        private int direction;
        private double layoutBoundsHeight;
        private double layoutPropHeightMin;
        private double layoutProHeightMedium;
        private double layoutPropHeightMax;
        private double PreProY;

        // Android moves the panel by TranslationY instead: its lowest offset and the time a move takes.
        private double _translateYMax;
        private double PrevtransY;
        private readonly uint _during = 250;

        /// <summary>
        /// Derives the three iOS stops. Example: Height 800 gives 50, 470 and 750. Height 300 gives
        /// 50, 50 and 250. The Math.Max calls keep min ≤ medium ≤ max even for a small or unset
        /// Height, where all three collapse to 50.
        /// </summary>
        private void SetValuePropY()
        {
            layoutPropHeightMin = 50;
            layoutProHeightMedium = Math.Max(layoutPropHeightMin, this.Height - 330);
            layoutPropHeightMax = Math.Max(layoutProHeightMedium, this.Height - 50);
        }

        private void SetValueTranslateY()
        {
            // The closed Android offset is the view height minus 50, never below 0.
            _translateYMax = Math.Max(0, this.Height - 50);
        }

        /// <summary>
        /// Runs the action unless one ran less than the given seconds ago.
        /// </summary>
        private void MethodLockedSync(Action action, int seconds)
        {
            // The action runs synchronously. The lock is released by the timer after the given
            // seconds, even if the action has only started asynchronous work.
            if (_isMethodLocked)
                return;
            _isMethodLocked = true;
            action();
            Xamarin.Forms.Device.StartTimer(TimeSpan.FromSeconds(seconds), () =>
            {
                _isMethodLocked = false;
                return false;
            });
        }

        /// <summary>
        /// iOS drags the panel by its Y constraint (PanGestureRecognizer_iOS).
        /// </summary>
        private void InitializeObservables()
        {
            if (Xamarin.Forms.Device.RuntimePlatform != Xamarin.Forms.Device.iOS)
                return;
            // FromEventPattern attaches the handler on Subscribe and detaches it when the
            // subscription is disposed. The subscription is kept in EventSubscriptions, which
            // OnDisappearingView clears.
            EventSubscriptions.Add(Observable.FromEventPattern<PanUpdatedEventArgs>(
                    handler => SlidePanGesture.PanUpdated += handler,
                    handler => SlidePanGesture.PanUpdated -= handler)
                .Subscribe(PanGestureRecognizer_iOS));
        }

        /// <summary>
        /// Android drags the panel by its TranslationY, between 0 (open) and _translateYMax (closed).
        /// </summary>
        private void RegisterTranslateSlider()
        {
            if (Xamarin.Forms.Device.RuntimePlatform != Xamarin.Forms.Device.Android)
                return;
            // Removing before adding keeps repeated OnAppearingView calls from attaching the
            // handler twice.
            SlidePanGesture.PanUpdated -= SlidePanGesture_PanUpdated;
            SlidePanGesture.PanUpdated += SlidePanGesture_PanUpdated;
        }

        private void UnRegisterTranslateSlide()
        {
            SlidePanGesture.PanUpdated -= SlidePanGesture_PanUpdated;
        }

        private void SlidePanGesture_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            // The closed offset is refreshed on every event so it tracks the current Height.
            SetValueTranslateY();
            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    // TotalY is measured from the drag start, so it is added to the offset saved
                    // when the previous drag ended. Example with _translateYMax 750 and PrevtransY
                    // 750: TotalY -300 gives 450, and TotalY +100 gives 850, clamped to 750.
                    SlidePanel.TranslationY = Math.Min(_translateYMax, Math.Max(0, PrevtransY + e.TotalY));
                    break;
                case GestureStatus.Completed:
                // A cancelled drag is handled like a completed one: the panel stays where it is.
                case GestureStatus.Canceled:
                    PrevtransY = SlidePanel.TranslationY;
                    // The backdrop is shown whenever the panel is not fully closed.
                    BackGroundSlidePanel.IsVisible = PrevtransY < _translateYMax;
                    break;
            }
        }

        /// <summary>
        /// The page's money bar button: the open menu and contract list close.
        /// </summary>
        public void MoneyBarVisibilityChanged()
        {
            // Pattern matching skips the update when BindingContext is not the order page view
            // model.
            if (BindingContext is PlaceOrderPageViewModel vm)
            {
                vm.IsShowMenuLayout = false;
                vm.IsShowListStock = false;
            }
        }

        public void ClickIconMenu_Tapped()
        {
            if (BindingContext is PlaceOrderPageViewModel vm)
            {
                // Each call flips the menu's visibility.
                vm.IsShowMenuLayout = !vm.IsShowMenuLayout;
            }
        }

        /// <summary>
        /// The view model asks for the password or quantity entry when either is missing or wrong;
        /// PlaceOrderPage drops these when its tab is left.
        /// </summary>
        public void RegisterMessagingCenter()
        {
            // The current App is both the subscriber and the expected sender. Focus is posted to
            // the main thread, and the null-conditional call skips an entry that does not exist.
            MessagingCenter.Subscribe<App>(Application.Current as App, ParameterConstant.OrderpageRequestFocusPassword, (sender) =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => PasswordEntry?.Focus());
            });
            MessagingCenter.Subscribe<App>(Application.Current as App, ParameterConstant.OrderpageRequestFocusQuantity, (sender) =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => QuantityEntry?.Focus());
            });
        }

        private void RecentlyQuantity_OnTapped(object sender, EventArgs e)
        {
            ChangeBackGroundTimer(timechange, FrameQuantity, Xamarin.Forms.Color.Transparent, ColorConstants.ColorFlickering);
        }

        /// <summary>
        /// A depth price or quantity that changes flashes its cell.
        /// </summary>
        private void WatchList_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Labels whose parent is a StackLayout pass that stack and true to the helper; any
            // other label passes null and false. Senders that are not labels are ignored.
            if (sender is Xamarin.Forms.Label lbl)
            {
                if (lbl.Parent is StackLayout stacklayout)
                {
                    GalraVo.Helpers.BackgroundColorChangerHelper.SetBackgroundColorChange(sender, e, stacklayout, true);
                }
                else
                {
                    GalraVo.Helpers.BackgroundColorChangerHelper.SetBackgroundColorChange(sender, e, null, false);
                }
            }
        }
        #endregion
    }
}
