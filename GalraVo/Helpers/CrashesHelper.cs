/*
 * Reports a handled exception to App Center Crashes, tagged with ClientCode and ClientName. Both
 * values come from the property service, which is resolved from the Prism container on each call.
 * A null exception is ignored.
 */
using GalraVo.Core;
using Microsoft.AppCenter.Crashes;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace GalraVo.Helpers
{
    public static class CrashesHelper
    {
        public static void TrackError(this Exception e)
        {
            if (e != null)
            {
                var propertyService = Prism.PrismApplicationBase.Current.Container.Resolve<IPropertyService>();

                var strClientCode = propertyService.GetValueAsync<string>("ClientCode");
                var strClientName = propertyService.GetValueAsync<string>("ClientName");

                var setDictionary = new Dictionary<string, string>();
                setDictionary.Add("ClientCode", strClientCode);
                setDictionary.Add("ClientName", strClientName);
                Crashes.TrackError(e, setDictionary);
            }
        }
    }

}
