namespace GalraVo.ViewModels.PassWord
{
    /// <summary>
    /// Empty view model with no members.
    /// </summary>
    class SettingPassWordPageViewModel
    {
        public SettingPassWordPageViewModel()
        {
        }
    }
}
