/*
 * Looks up localized strings in the AppResources resource set, using the culture that
 * LocalizationResourceHelper reports at each call.
 */
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Resources;
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace GalraVo.Infrastructure
{
    public class TranslateService : ITranslateService
    {
        private readonly string _resourceId;
        private readonly Lazy<ResourceManager> _resourceManager;
        private CultureInfo _cultureInfo;

        public TranslateService()
        {
            _resourceId = typeof(AppResources).FullName;
            // The ResourceManager is built on the first Translate call, from the assembly that
            // holds TranslateExtension.
            _resourceManager = new Lazy<ResourceManager>(() => new ResourceManager(_resourceId,
                typeof(TranslateExtension).GetTypeInfo().Assembly));
            _cultureInfo = LocalizationResourceHelper.CurrentCulture;
        }

        public string Translate(string key)
        {
            var currentCultureInfo = LocalizationResourceHelper.CurrentCulture;

            // Keys are upper-cased before lookup, and a missing entry returns the key unchanged:
            // "title" looks up "TITLE" and, if absent, returns "title". A null key throws at
            // ToUpper.
            var translation = _resourceManager.Value.GetString(key.ToUpper(), currentCultureInfo);
            if (translation == null)
            {
                translation = key;
            }
            return translation;
        }
    }
}
