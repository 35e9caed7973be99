/*
 * Gives the close-position view a bindable command, taking a ClosePositionViewModel, that a parent
 * can bind to.
 */
using GalraVo.ViewModels.Sliders;
using Xamarin.Forms;

namespace GalraVo.Views.Sliders.Positions
{
    public partial class ClosePositionView : ContentView
    {
        /// <summary>
        /// Starts as null; two-way binding lets a command set on the view flow back to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty AllSaveCommandProperty = BindableProperty.Create(
            nameof(AllSaveCommand),
            typeof(Command<ClosePositionViewModel>),
            typeof(ClosePositionView),
            null,
            defaultBindingMode: BindingMode.TwoWay);

        public Command<ClosePositionViewModel> AllSaveCommand
        {
            get => (Command<ClosePositionViewModel>)GetValue(AllSaveCommandProperty);
            set => SetValue(AllSaveCommandProperty, value);
        }
    }
}
