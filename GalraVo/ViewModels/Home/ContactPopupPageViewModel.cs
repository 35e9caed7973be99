/*
 * Backs the contact popup with the contact center list held in AppSettings, and reads the language
 * id that was saved in the property store.
 */
using GalraVo.Configurations;
using GalraVo.Core;
using Prism.Navigation;
using System.Collections.Generic;

namespace GalraVo.ViewModels.Home
{
    public class ContactPopupPageViewModel:ViewModelBase
    {
        private readonly IPropertyService _propertyService;
        private int _language;
        public List<ContactCenter> ContactCenters => AppSettings.ContactCenters;
        public ContactPopupPageViewModel(INavigationService navigationService, IPropertyService propertyService) : base(navigationService)
        {
            _propertyService = propertyService;
            // The language is read once, at construction; without a saved "Language" key it falls
            // back to AppSettings.LanguageVI.Id, and later changes are not picked up.
            _language = _propertyService.Exists("Language") ? propertyService.GetValueAsync<int>("Language") : AppSettings.LanguageVI.Id;
        }
    }
}
