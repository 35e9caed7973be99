using GalraVo.Models.Dto;
using GalraVo.ViewModels.MoneyTransfer.TransferHistory;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.MoneyTransfer.TransferHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoneyTransferHisPage : ContentPage
    {
        public MoneyTransferHisPage()
        {
            InitializeComponent();
        }

        private void TransferList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (BindingContext is MoneyTransferHisPageViewModel vm)
            {
                vm.SelectTransferCommand.Execute(e.Item as MoneyTransferHistoryDto);
            }
        }
    }
}
