/*
 * Backs the close-position page and hands the real work to an inner ClosePositionViewModel that
 * the constructor creates. Before the page shows, account info is loaded through that inner model.
 * On arrival, a single PositionsDto under "ClosePosition" or a list under "CloseAllPosition" is
 * taken from the navigation parameters and passed on. Commands let the user confirm the close,
 * show one row's error, toggle the eye icon, and go back with a flag for the previous page.
 */
using GalraVo.Models.Dto;
using GalraVo.Services.Report;
using GalraVo.ViewModels.Sliders;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Essentials;
using GalraVo.Core;
using GalraVo.Models.Dto.Sliders;

namespace GalraVo.ViewModels.AccountManagement
{
    public class ClosePositionPageViewModel : ViewModelBase
    {
        private ClosePositionViewModel _closePositionVM;
        private readonly IPropertyService _propertyService;
        private bool _isViewPass;
        public ClosePositionViewModel ClosePositionVM
        {
            get => _closePositionVM;
            set => SetProperty(ref _closePositionVM, value);
        }
        /// <summary>
        /// PropertyChanged for LinkSvg fires only when SetProperty reports a real change, so
        /// setting the same value twice raises nothing.
        /// </summary>
        public bool IsViewPass
        {
            get => _isViewPass;
            set
            {
                if (SetProperty(ref _isViewPass, value))
                {
                    RaisePropertyChanged("LinkSvg");
                }
            }
        }
        #region LinkSvgImage
        /// <summary>
        /// The icon follows IsViewPass: true gives the private-eye SVG and false gives the open-eye
        /// SVG.
        /// </summary>
        public string LinkSvg
        {
            get
            {
                if (IsViewPass)
                {
                    return "resource://GalraVo.Resources.Svg.icon_eye_view_private.svg";
                }
                return "resource://GalraVo.Resources.Svg.icon_eye_view.svg";
            }
        }
        #endregion
        #region Command
        public ICommand ViewPassCommand { get; set; }
        #endregion
        public PositionsDto ObjDto { get; set; }
        public List<PositionsDto> ListPosition { get; set; }
        public List<PositionExtend> ListPositionExtend { get; set; }
        public PositionExtend ObjExtend { get; set; }
        #region Command
        public ICommand BackCommand { get; set; }
        public ICommand OrderClosePostionCommand { get; set; }
        public ICommand ShowErrorCommand { get; set; }
        #endregion
        public ClosePositionPageViewModel(INavigationService navigationService,
                                          IPropertyService propertyService,
                                          IReportService reportService) : base(navigationService)
        {
            _propertyService = propertyService;
            // Starting at true means the page opens showing the private-eye icon.
            IsViewPass = true;
            ViewPassCommand = new DelegateCommand(ViewPass);
            BackCommand = new DelegateCommand(Back);
            // The inner model gets the same navigation service as the page, so any navigation it
            // does runs on this page's stack.
            ClosePositionVM = new ClosePositionViewModel(navigationService, reportService);
            OrderClosePostionCommand = new DelegateCommand(ConfirmClosePosition);
            ShowErrorCommand = new DelegateCommand<PositionExtend>(ShowErrorClosePosition);
        }

        #region Command Function
        private void ViewPass()
        {
            IsViewPass = !IsViewPass;
        }
        #endregion
        #region BaseViewModel
        public override async void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            await ClosePositionVM.GetAccountInfo();
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Both keys are checked separately, so if both are present the single close runs first
            // and the list close second.
            if (parameters.ContainsKey("ClosePosition"))
            {
                // The cast throws if the value is not a PositionsDto, while a null value passes
                // the cast and is skipped below.
                ObjDto = (PositionsDto)parameters["ClosePosition"];
                if (ObjDto != null)
                {
                    ClosePositionVM.ClosePosition(ObjDto);
                }
            }
            if (parameters.ContainsKey("CloseAllPosition"))
            {
                ListPosition = (List<PositionsDto>)parameters["CloseAllPosition"];
                if (ListPosition != null)
                {
                    ClosePositionVM.ClosePositionAccountManagement(ListPosition);
                }
            }
        }

        #endregion

        /// <summary>
        /// Sends "DetailPostion" = true so the previous page can tell how it was returned to.
        /// </summary>
        private async void Back()
        {
            var param = new NavigationParameters();
            param.Add("DetailPostion", true);
            await NavigationService.GoBackAsync(param);
        }
        /// <summary>
        /// Public and not bound to any command here; it differs from Back only in sending
        /// "BackModify".
        /// </summary>
        public async void GoBackOrder()
        {
            var param = new NavigationParameters();
            param.Add("BackModify", true);
            await NavigationService.GoBackAsync(param);
        }
        private async void ConfirmClosePosition()
        {
            await ClosePositionVM.OrderClosePositon();
        }
        /// <summary>
        /// A null row from the command parameter is ignored, so no error message is shown.
        /// </summary>
        private void ShowErrorClosePosition(PositionExtend positionExtend)
        {
            if (positionExtend != null)
            {
                ClosePositionVM.ShowErrorMessage(positionExtend);
            }
        }
    }
}
