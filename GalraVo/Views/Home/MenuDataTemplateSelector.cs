using System.Linq;
using GalraVo.ViewModels.Home;
using Xamarin.Forms;

namespace GalraVo.Views.Home
{
    /// <summary>
    /// Picks the template of a side-menu row: a group with sub-menus is a folder, any other group
    /// an item, and a sub-menu entry a sub-item; while the favourites are being edited the
    /// favourite forms are used.
    /// </summary>
    public class MenuDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate FolderBasic { get; set; }
        public DataTemplate FolderFavorite { get; set; }
        public DataTemplate ItemBasic { get; set; }
        public DataTemplate ItemSubItem { get; set; }
        public DataTemplate ItemsFavorite { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is MainPageViewModel.SubMenuItem)
            {
                return ItemSubItem;
            }

            var group = item as MainPageViewModel.MenuItem;
            var isFolder = group?.MSubItemMenus != null && group.MSubItemMenus.Any();
            if (group != null && group.IsSetMenu)
            {
                return isFolder ? FolderFavorite : ItemsFavorite;
            }
            return isFolder ? FolderBasic : ItemBasic;
        }
    }
}
