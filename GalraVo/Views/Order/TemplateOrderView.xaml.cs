/*
 * Handles the order template list's swipe and drag events: a swipe shows the item's delete
 * control, a swipe reset hides it, and a drop at a new position asks the page's view model to move
 * that template between indices.
 */
using System;
using GalraVo.Models;
using GalraVo.ViewModels.Order;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TemplateOrderView : ContentView
    {
        #region TemplateOrder Events

        private void OrderTemplateListView_Swiping(object sender, SwipingEventArgs e) => ((OrderTemplateModelExtend)e.ItemData).IsVisibleDelete = true;

        private void OrderTemplateListView_SwipeReset(object sender, ResetSwipeEventArgs e) => ((OrderTemplateModelExtend)e.ItemData).IsVisibleDelete = false;

        private void OrderTemplateListView_ItemDragging(object sender, ItemDraggingEventArgs e)
        {
            PlaceOrderPageViewModel vm = (PlaceOrderPageViewModel)BindingContext;
            if (e.NewIndex == e.OldIndex)
            {
                return;
            }

            // Only the final drop reorders, so intermediate drag steps never move items.
            if (e.Action == DragAction.Drop && e.NewIndex != e.OldIndex)
            {
                vm?.TemplateOrderVM.MoveTo(e.OldIndex, e.NewIndex);
            }
        }
        #endregion
    }
}
