using System.Linq;
using GalraVo.Helpers;
using GalraVo.ViewModels;
using GalraVo.ViewModels.Home;
using FFImageLoading.Svg.Forms;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuView : ContentView
    {
        /// <summary>
        /// The pseudo-paths EZTRADING and CONTACT switch to the companion app and show the contact
        /// popup; every other row goes through SelectedExe. A group with sub-menus opens or closes
        /// its sub-menu panel, and in edit mode a tap marks the row as a favourite, since neither
        /// row template has a tap of its own for that.
        /// </summary>
        private void GroupView_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (!(BindingContext is MainPageViewModel viewModel) || !(e.ItemData is MainPageViewModel.MenuItem group))
            {
                return;
            }

            if (viewModel.IsSetMenu)
            {
                // Only the rows SetMenu marked (those with an icon) can be favourites.
                if (group.IsSetMenu)
                {
                    viewModel.SelectFavoriteCommand.Execute(group);
                }
                return;
            }

            switch (group.PathNavigation)
            {
                case "EZTRADING":
                    viewModel.ChangeApp();
                    break;
                case "CONTACT":
                    viewModel.DisplayContactPopup();
                    break;
                default:
                    if (group.MSubItemMenus != null && group.MSubItemMenus.Any())
                    {
                        group.Expanded = !group.Expanded;
                    }
                    viewModel.SelectedExe(group);
                    break;
            }
        }

        /// <summary>
        /// The close icon of the contact popup; the popup's IsOpen follows IsDisplayContactPopup.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            if (BindingContext is MainPageViewModel viewModel && viewModel.IsDisplayContactPopup)
            {
                viewModel.DisplayContactPopup();
            }
        }
    }
}
