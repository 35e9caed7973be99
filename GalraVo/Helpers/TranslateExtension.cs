using System;
using GalraVo.Core;
using GalraVo.Infrastructure;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Helpers
{
    /// <summary>
    /// Markup extension that shows the AppResources text of a key in the current culture.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        private static readonly ITranslateService Translator = new TranslateService();

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Text == null ? string.Empty : Translator.Translate(Text);
        }
    }
}
