using System;
using GalraVo.ViewModels.Order;
using System.Reactive.Linq;
using GalraVo.ViewModels.Sliders.ModifyOrder;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Views.BottomBar;
using GalraVo.ViewModels.BottomBar;
using GalraVo.ViewModels.Sliders.ConditionOrder;
using GalraVo.ViewModels.Sliders.TemplateOrder;
using Xamarin.CommunityToolkit.UI.Views;
using System.Reactive.Disposables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;

namespace GalraVo.Views.Order
{
	public partial class PlaceOrderView : ContentView
	{
        private void PanGestureRecognizer_iOS(System.Reactive.EventPattern<Xamarin.Forms.PanUpdatedEventArgs> x)
        {
            var e = x.EventArgs;

            // Snap points are recomputed on every pan event so they follow the current view size.
            SetValuePropY();

            switch (e.StatusType)
            {
                case Xamarin.Forms.GestureStatus.Started:
                    // Records the panel's Y at drag start; Running offsets are totals from here,
                    // not per-event deltas.
                    layoutBoundsHeight = SlidePanel.Y;
                    break;

                case Xamarin.Forms.GestureStatus.Running:
                    direction = (e.TotalY > 0) ? 1 : -1;
                    // If dragging down would push past the max Y, the offset is subtracted
                    // instead, so the candidate stays on the near side of the max bound.
                    var total = layoutBoundsHeight + e.TotalY > layoutPropHeightMax ? layoutBoundsHeight - e.TotalY : layoutBoundsHeight + e.TotalY;
                    // Bounds are exclusive, so a drag that reaches either limit leaves the panel
                    // where it last was rather than clamping it.
                    if (total > layoutPropHeightMin && total < layoutPropHeightMax)
                    {
                        Xamarin.Forms.RelativeLayout.SetYConstraint(SlidePanel, Xamarin.Forms.Constraint.Constant(total));
                    }
                    break;

                case Xamarin.Forms.GestureStatus.Completed:

                    // The snap is decided from the direction of the last Running update, not from
                    // the total drag, so a drag that ends with a small reverse motion snaps the
                    // other way.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        // Dragging down (positive TotalY) from above the medium Y stops at medium
                        // first; from at or below medium it goes to the max Y.
                        if (direction > 0)
                        {
                            if (SlidePanel.Y < layoutProHeightMedium)
                            {
                                Xamarin.Forms.RelativeLayout.SetYConstraint(SlidePanel, Xamarin.Forms.Constraint.Constant(layoutProHeightMedium));
                                this.SlidePanel.FindByName<ContentView>("ContentSlide").HeightRequest = 280;
                                PreProY = layoutProHeightMedium;
                            }
                            else
                            {
                                Xamarin.Forms.RelativeLayout.SetYConstraint(SlidePanel, Xamarin.Forms.Constraint.Constant(layoutPropHeightMax));
                                // At max or min Y the content height follows the view's own height
                                // less 50, so it depends on the view having been measured.
                                this.SlidePanel.FindByName<ContentView>("ContentSlide").HeightRequest = this.Height - 50;
                                PreProY = layoutPropHeightMax;
                            }
                        }
                        else
                        {
                            // Dragging up from below medium stops at medium first; from at or
                            // above medium it goes to the min Y.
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

        private void InitPositionSlide()
        {
            BackGroundSlidePanel.IsVisible = false;

            // Android moves the panel with TranslationY and an animation, while other platforms
            // set the RelativeLayout Y constraint directly; the two keep separate
            // previous-position fields.
            if (Xamarin.Forms.Device.RuntimePlatform == "Android")
            {
                MethodLockedSync(() =>
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        SetValueTranslateY();
                        await SlidePanel.TranslateTo(SlidePanel.TranslationX, _translateYMax, _during, Xamarin.Forms.Easing.Linear);

                        // Read after the animation completes so the stored value is the final
                        // translation.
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
                    // Reads Y back from the panel on the next main-thread pass, after the
                    // constraint change has been queued.
                    PreProY = SlidePanel.Y;
                });
            }
        }

        public void OnAppearingView()
        {
            // The view model is taken from BindingContext only on the first appearance and reused
            // after that.
            if (_viewModel is null)
            {
                _viewModel = (PlaceOrderPageViewModel)this.BindingContext;
            }

            InitializeObservables();
            RegisterTranslateSlider();
            SlidePanel.RegisterFocusModify();

            // Both pending-order and modify-order screens send the same message; either one
            // reloads order positions.
            MessagingCenter.Subscribe<PendingOrderViewModel>(this, ParameterConstant.RefreshDataPlaceOrder, async (sender) =>
            {
                await _viewModel.GetOrderPosition();
            });

            MessagingCenter.Subscribe<ModifyOrderViewModel>(this, ParameterConstant.RefreshDataPlaceOrder, async (sender) =>
            {
                await _viewModel.GetOrderPosition();
            });
        }

        public void OnDisappearingView()
        {
            // Teardown mirrors OnAppearingView, so each appearance must be paired with a
            // disappearance or subscriptions pile up.
            EventSubscriptions.Clear();
            UnRegisterTranslateSlide();
            SlidePanel.UnRegisterFocusModify();
            // Resets the panel to its max position so the next appearance starts from the same
            // place.
            InitPositionSlide();
            MessagingCenter.Unsubscribe<PendingOrderViewModel>(this, ParameterConstant.RefreshDataPlaceOrder);
            MessagingCenter.Unsubscribe<ModifyOrderViewModel>(this, ParameterConstant.RefreshDataPlaceOrder);
        }

        /// <summary>
        /// Shows colorLast at once and restores colorFirst after time seconds; the timer fires once
        /// because the callback returns false.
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
            ChangeBackGroundTimer(timechange, FramePrice, Xamarin.Forms.Color.White, ColorConstants.ColorFlickering);
            ChangeBackGroundTimer(timechange, StackSell, Xamarin.Forms.Color.FromHex("#F2F2F2"), ColorConstants.ColorFlickering);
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
            ChangeBackGroundTimer(timechange, (StackLayout)sender, Xamarin.Forms.Color.Transparent, Xamarin.Forms.Color.FromHex("#C9C9C9"));
        }

        private void MaxQtt_Tapped(object sender, EventArgs e)
        {
            ChangeBackGroundTimer(timechange, (Xamarin.Forms.Label)sender, Xamarin.Forms.Color.FromHex("#808080"), Xamarin.Forms.Color.FromHex("#FFFFFF"));
            ChangeBackGroundTimer(timechange, FrameQuantity, Xamarin.Forms.Color.Transparent, ColorConstants.ColorFlickering);
        }

        private void RangePrice_Tapped(object sender, EventArgs e)
        {
            ChangeBackGroundTimer(timechange, (Xamarin.Forms.Label)sender, Xamarin.Forms.Color.FromHex("#FFFFFF"), ColorConstants.ColorFlickering);

            ChangeBackGroundTimer(timechange, FramePrice, Xamarin.Forms.Color.FromHex("#FFFFFF"), ColorConstants.ColorFlickering);
        }

        private void ConditionOrderView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IsVisible))
                return;

            // Fires only on the first change to visible; later toggles keep the same content
            // instance.
            if (!ConditionOrderView.IsVisible || _isFirstConditionView)
                return;

            _isFirstConditionView = true;

            // The panel content is built lazily on first show rather than when the page is
            // created.
            ConditionOrderView.Content = new ConditionOrderView() { VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand };
        }

        private void TemplateOrderView_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IsVisible))
                return;

            // Same one-time lazy creation as the condition panel, guarded by its own flag.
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
    }
}
