/*
 * Builds the popup header in code instead of XAML: a horizontally centered stack holding a
 * three-column grid, with a translated bold title in the middle column and a tappable close icon
 * in the right column. Tapping the icon calls the owning MenuView's TapGestureRecognizer_Tapped
 * handler. Fonts are looked up first in the resources of the parentValues elements, then in the
 * application resources. PopupContentTemplate only holds the same two fields and builds nothing.
 */
using GalraVo.Helpers;
using GalraVo.Services;
using GalraVo.ViewModels;
using FFImageLoading.Svg.Forms;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Home
{
    public partial class MenuView : ContentView
    {
        private sealed partial class PopupHeaderTemplate
        {
            /// <summary>
            /// Searched in array order by FindResource, so it must be assigned before
            /// LoadDataTemplate runs.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Must be set before LoadDataTemplate, because the close gesture subscribes to a
            /// handler on this instance.
            /// </summary>
            internal MenuView root;

            /// <summary>
            /// Each call creates a new view tree and a new gesture recognizer, so views from
            /// separate calls share no state.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var closeTapGesture = new TapGestureRecognizer();
                closeTapGesture.Tapped += root.TapGestureRecognizer_Tapped;

                return new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        new Grid
                        {
                            // Star widths split the grid 1:8:1; for a 300-unit width that gives
                            // 30, 240 and 30.
                            ColumnDefinitions =
                            {
                               new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
                               new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("8*") },
                               new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") }
                            },
                            Children =
                            {
                                {
                                    new Label
                                    {
                                        // The pair 1, 0 after this label places it in column 1,
                                        // row 0, the wide middle column. Its text comes from
                                        // TranslateExtension with the key given, resolved without
                                        // a service provider.
                                        Margin = new Thickness(5, 0, 0, 0),
                                        FontFamily = (string)FindResource("FontHelvBold"),
                                        FontSize = 15,
                                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                                        HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                                        Text = (string)((IMarkupExtension)new TranslateExtension { Text = "1051" }).ProvideValue(null),
                                        VerticalOptions = LayoutOptions.CenterAndExpand,
                                        VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center")
                                    },
                                    1, 0
                                },
                                {
                                    new StackLayout
                                    {
                                        // A 30x30 tap target around a 15x15 icon makes the close
                                        // button easier to hit; the pair 2, 0 places it in the
                                        // right column.
                                        Margin = new Thickness(0),
                                        HeightRequest = 30,
                                        VerticalOptions = LayoutOptions.CenterAndExpand,
                                        WidthRequest = 30,
                                        GestureRecognizers = { closeTapGesture },
                                        Children =
                                        {
                                            new SvgCachedImage
                                            {
                                                Aspect = Aspect.AspectFit,
                                                HeightRequest = 15,
                                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://GalraVo.Resources.Svg.icon_button_close_gray.svg"),
                                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                                WidthRequest = 15
                                            }
                                        }
                                    },
                                    2, 0
                                }
                            }
                        }
                    }
                };
            }

            /// <summary>
            /// Returns the first match in parentValues order. Entries that are not VisualElement or
            /// have no Resources are skipped. If no parent has the key, the application dictionary
            /// indexer throws KeyNotFoundException.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                return Application.Current.Resources[key];
            }
        }

        private sealed partial class PopupContentTemplate
        {
            /// <summary>
            /// Same role as in PopupHeaderTemplate, though nothing in this class reads it.
            /// </summary>
            internal object[] parentValues;
            internal MenuView root;

            /// <summary>
            /// Does no work; the fields are left unset until assigned from outside.
            /// </summary>
            public PopupContentTemplate()
            {
            }
        }
    }
}
