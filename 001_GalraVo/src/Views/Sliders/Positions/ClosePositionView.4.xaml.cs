using GalraVo.Models.Sliders;
using GalraVo.ViewModels.Sliders.Positions;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.Positions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClosePositionView : ContentView
    {
        /// <summary>
        /// TwoWay binding mode lets a value assigned inside this view flow back to the hosting
        /// page's bound source. The default is null, so callers must check before executing.
        /// </summary>
        public static readonly BindableProperty AllSaveCommandProperty = BindableProperty.Create(
            nameof(AllSaveCommand),
            typeof(Command<CommonClosePositionViewModel>),
            typeof(ClosePositionView),
            null,
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The hosting page sets this command to save every close-position entry at once.
        /// </summary>
        public Command<CommonClosePositionViewModel> AllSaveCommand
        {
            get => (Command<CommonClosePositionViewModel>)GetValue(AllSaveCommandProperty);
            set => SetValue(AllSaveCommandProperty, value);
        }
    }
}
