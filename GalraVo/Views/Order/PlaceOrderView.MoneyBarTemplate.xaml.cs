/*
 * Supplies a data template that builds a money bar view whose binding context follows the
 * MoneyBarVM property of its surroundings.
 */
using GalraVo.Models;
using GalraVo.ViewModels.Order;
using GalraVo.Views.Template;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static GalraVo.Configurations.AppConstants;
using static System.Math;
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using PopupPage = Rg.Plugins.Popup.Pages.PopupPage;
using Xamarin.CommunityToolkit.UI.Views;
using GalraVo.Controls;
using GalraVo.Helpers;
using DryIoc;

namespace GalraVo.Views.Order
{
	public partial class PlaceOrderView : ContentView
	{
        /// <summary>
        /// Static, so every PlaceOrderView instance shares this one collection.
        /// </summary>
        private static readonly CompositeDisposable EventSubscriptions = new CompositeDisposable();

        /// <summary>
        /// Each read of this property returns a new template, and each use of a template runs the
        /// lambda and creates a separate money bar.
        /// </summary>
        private DataTemplate MoneyBarTemplate => new DataTemplate(() =>
        {
            var moneyBar = new MoneyBarView
            {
                StyleId = "MoneyBar",
                Margin = new Thickness(0)
            };
            // The path resolves against the context the bar inherits, so the bar's own context
            // becomes that context's MoneyBarVM value.
            moneyBar.SetBinding(BindingContextProperty, "MoneyBarVM");
            return moneyBar;
        });
    }
}
