/*
 * Holds app-wide static view references: a string-keyed view dictionary plus one overview view and
 * one calendar view.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace GalraVo.Helpers
{
    public static class ContentPageCache
    {
        public static Dictionary<string, View> PageDictionary { get; set; } = new Dictionary<string, View>();

        public static ContentView OverviewPage { get; set; }
        public static View Calendar { get; set; }
    }
}
