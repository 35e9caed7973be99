/*
 * Builds, in code, a popup template: a white grid holding one large centred label that shows a
 * bound contact number and runs a bound call command when tapped. Its font is looked up by key
 * with FindStaticResource, which searches the parentValues chain first and falls back to
 * application-wide resources.
 */
using GalraVo.Helpers;
using GalraVo.Models;
using GalraVo.Services;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Prism.Commands;
using Prism.Events;
using RestSharp;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Web;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Home
{
    public partial class MenuView : ContentView
    {
        private sealed partial class PopupContentTemplate
        {
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    Padding = new Thickness(10, 0, 7, 10),
                    BackgroundColor = Color.White
                };
                // A single star-height row lets the label fill the grid, so its centring options
                // centre it in the whole popup.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var contactLabel = new Label
                {
                    BackgroundColor = new Color(1, 1, 1, 1),
                    FontFamily = FindStaticResource("FontHelvBold") as string,
                    FontSize = 35,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = new Color(1, 0.27450981736183167, 0.27450981736183167, 1),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(contactLabel, 0);
                // The path resolves against the binding context the returned grid inherits, so the
                // text stays empty until that context exposes ContactCenter.
                contactLabel.SetBinding(Label.TextProperty, "ContactCenter.ContactNumber");

                // Every tap passes this fixed string as the parameter to the command bound on the
                // next line.
                var callTap = new TapGestureRecognizer { CommandParameter = "FENNEVO" };
                callTap.SetBinding(TapGestureRecognizer.CommandProperty, "CallCenterCommand");
                contactLabel.GestureRecognizers.Add(callTap);

                grid.Children.Add(contactLabel);
                return grid;
            }

            private object FindStaticResource(string key)
            {
                if (parentValues != null)
                {
                    // Entries are checked in enumeration order, so the first element defining the
                    // key wins over later ones and over application resources.
                    foreach (var parent in parentValues)
                    {
                        // Entries that are not VisualElements, or have no resource dictionary, are
                        // skipped.
                        if (parent is VisualElement element
                            && element.Resources != null
                            && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                if (Application.Current?.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                // A missing key yields null, which the caller's "as string" turns into a null
                // FontFamily.
                return null;
            }
        }
    }
}
