/*
 * Builds in code the view for one watchlist footer cell: a transparent, space-filling stack layout
 * holding a gray right-arrow SVG image, with a tap that runs a bound "IndexDetailCommand". Each
 * LoadDataTemplate call returns a new view tree with its own name scope.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GalraVo.Views.Info
{
    public partial class WatchlistPage : ContentPage
    {
        private sealed class IndexFooterTemplate
        {
            internal object[] parentValues;
            internal WatchlistPage root;

            public IndexFooterTemplate()
            {
            }

            internal object LoadDataTemplate()
            {
                var indexDetailTap = new TapGestureRecognizer();
                // The relative path resolves against the BindingContext the layout inherits, so
                // the command comes from whatever item the template is bound to.
                indexDetailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("IndexDetailCommand"));

                var indexesCachedImage = new SvgCachedImage
                {
                    StyleId = "IndexesCachedImage",
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 30d,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 20d
                };
                indexesCachedImage.SetValue(CachedImage.SourceProperty,
                    new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://GalraVo.Resources.Svg.icon_arrow_right_gray.svg"));

                var layout = new StackLayout
                {
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // Each created view gets its own scope, so the registered image name cannot clash
                // between cells.
                var nameScope = new NameScope();
                NameScope.SetNameScope(layout, nameScope);
                ((INameScope)nameScope).RegisterName("IndexesCachedImage", indexesCachedImage);

                // The recognizer sits on the filling layout, not the small image, so the whole
                // cell area is tappable.
                layout.GestureRecognizers.Add(indexDetailTap);
                layout.Children.Add(indexesCachedImage);
                return layout;
            }
        }

        private sealed partial class UnusedTemplateLoader
        {
            internal object[] parentValues;
            internal WatchlistPage root;

            public UnusedTemplateLoader()
            {
            }
        }
    }
}
