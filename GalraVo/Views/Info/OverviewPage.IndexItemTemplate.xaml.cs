/*
 * Builds, in code, the visual tree for one row of the overview page's index list: a white,
 * tappable ContentView holding a centred vertical stack of labels for the index code, value,
 * change, change percent and total value, each bound to a property of the row's item. Fonts and
 * the highlight colour are looked up by walking parentValues nearest first and then the
 * application resources, and the tap command is reached through the name scope that holds
 * "ListViewIndexes". parentValues must be set before LoadDataTemplate runs, or every lookup falls
 * back to application resources or yields null. Pairs of data triggers switch each label's
 * background between a grey highlight and transparent from boolean flags on the item.
 */
namespace GalraVo.Views.Info {
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;


    public partial class OverviewPage : Xamarin.Forms.ContentPage {

        private sealed partial class IndexItemTemplate {

            /// <summary>
            /// The elements around the index list, whose name scopes and resources the row looks
            /// in, nearest first.
            /// </summary>
            internal object[] parentValues;
            internal OverviewPage root;

            internal object LoadDataTemplate() {
                var contentView = new ContentView { BackgroundColor = Color.White };
                // Each row gets its own name scope, so names registered inside one row cannot
                // clash with another row or with the page.
                NameScope.SetNameScope(contentView, new NameScope());

                var tapGestureRecognizer = new TapGestureRecognizer();
                // The source is the list found by name, so the path reads the command from the
                // list's BindingContext rather than from the row item.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ItemIndexCommand", source: FindInParentScopes("ListViewIndexes")));
                // The path "." passes the row's item itself to the command.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                contentView.GestureRecognizers.Add(tapGestureRecognizer);

                // Width is 90 on Android and 100 on iOS; elsewhere -1 leaves the width
                // unrequested. Spacing is 0 on Android and 2 on iOS.
                var stackLayout = new StackLayout {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.Center,
                    Orientation = StackOrientation.Vertical,
                    WidthRequest = Device.RuntimePlatform == Device.Android ? 90d : Device.RuntimePlatform == Device.iOS ? 100d : -1d,
                    Spacing = new OnPlatform<double> { Android = 0d, iOS = 2d }
                };

                // FindResource returns null for a missing key, and the cast then leaves FontFamily
                // null; a resource of another type would make the cast throw.
                var indexCodeLabel = new Label {
                    Margin = new Thickness(0),
                    FontFamily = (string)FindResource("FontFamilyRegular"),
                    FontSize = 16d,
                    HorizontalOptions = LayoutOptions.Center,
                    MaxLines = 1,
                    TextColor = Color.Black
                };
                indexCodeLabel.SetBinding(Label.TextProperty, new Binding("IndexCodeChange"));
                stackLayout.Children.Add(indexCodeLabel);

                var indexValueLabel = new Label {
                    Margin = new Thickness(0),
                    FontFamily = (string)FindResource("FontHelvBold"),
                    FontSize = 16d,
                    HorizontalOptions = LayoutOptions.Center
                };
                indexValueLabel.SetBinding(Label.TextProperty, new Binding("IndexValue"));
                indexValueLabel.SetBinding(Label.TextColorProperty, new Binding("ChangeColor"));
                // Paired triggers: the item's IsIndexValue flag matched against "True" paints the
                // grey highlight, and against "False" resets the background to transparent.
                indexValueLabel.Triggers.Add(HighlightTrigger("IsIndexValue"));
                indexValueLabel.Triggers.Add(ClearHighlightTrigger("IsIndexValue"));
                stackLayout.Children.Add(indexValueLabel);

                var changeLayout = new StackLayout {
                    HorizontalOptions = LayoutOptions.Center,
                    Orientation = StackOrientation.Horizontal
                };

                var changeLabel = new Label {
                    Margin = new Thickness(0),
                    FontFamily = (string)FindResource("FontFamilyRegular"),
                    FontSize = 13d,
                    HorizontalOptions = LayoutOptions.Center
                };
                changeLabel.SetBinding(Label.TextColorProperty, new Binding("ChangeColor"));
                changeLabel.SetBinding(Label.TextProperty, new Binding("Change"));
                // Keyed on ChangePercent rather than Change, so this label and the percent label
                // hide together.
                changeLabel.Triggers.Add(HideWhenEmptyTrigger("ChangePercent"));
                changeLabel.Triggers.Add(HighlightTrigger("IsChange"));
                changeLabel.Triggers.Add(ClearHighlightTrigger("IsChange"));
                changeLayout.Children.Add(changeLabel);

                var changePercentLabel = new Label {
                    Margin = new Thickness(0),
                    FontFamily = (string)FindResource("FontFamilyRegular"),
                    FontSize = 13d,
                    HorizontalOptions = LayoutOptions.Center
                };
                changePercentLabel.SetBinding(Label.TextColorProperty, new Binding("ChangeColor"));
                // The N format adds group separators and two decimals by default, so 1.5 shows as
                // "1.50%" in an English culture.
                changePercentLabel.SetBinding(Label.TextProperty, new Binding("ChangePercent", stringFormat: "{0:N}%"));
                changePercentLabel.Triggers.Add(HideWhenEmptyTrigger("ChangePercent"));
                changePercentLabel.Triggers.Add(HighlightTrigger("IsChangePercent"));
                changePercentLabel.Triggers.Add(ClearHighlightTrigger("IsChangePercent"));
                changeLayout.Children.Add(changePercentLabel);

                stackLayout.Children.Add(changeLayout);

                var totalValueLabel = new Label {
                    Margin = new Thickness(0, 3, 0, 0),
                    FontFamily = (string)FindResource("FontFamilyRegular"),
                    FontSize = 13d,
                    HorizontalOptions = LayoutOptions.Center,
                    MaxLines = 1,
                    TextColor = Color.Black
                };
                totalValueLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorTotalValBg"));
                // The leading space in the format pads the text inside its bound background
                // colour, so "1200" shows as " 1200".
                totalValueLabel.SetBinding(Label.TextProperty, new Binding("TotalValue", stringFormat: " {0}"));
                totalValueLabel.Triggers.Add(HighlightTrigger("IsTotalValue"));
                totalValueLabel.Triggers.Add(ClearHighlightTrigger("IsTotalValue"));
                stackLayout.Children.Add(totalValueLabel);

                contentView.Content = stackLayout;
                return contentView;
            }

            /// <summary>
            /// Not static because the highlight colour comes from FindResource, which reads
            /// parentValues; the colour is resolved once when the trigger is built.
            /// </summary>
            private DataTrigger HighlightTrigger(string path) {
                var trigger = new DataTrigger(typeof(Label)) { Binding = new Binding(path), Value = "True" };
                trigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("ColorFENNEVOLightGray") });
                return trigger;
            }

            private static DataTrigger ClearHighlightTrigger(string path) {
                var trigger = new DataTrigger(typeof(Label)) { Binding = new Binding(path), Value = "False" };
                trigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
                return trigger;
            }

            private static DataTrigger HideWhenEmptyTrigger(string path) {
                // Only an empty string matches; null or any other value leaves the label visible.
                var trigger = new DataTrigger(typeof(Label)) { Binding = new Binding(path), Value = "" };
                trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                return trigger;
            }

            /// <summary>
            /// Returns the first match, searching each parent's name scope in order, and null when
            /// parentValues is null, no parent is a BindableObject with a scope, or no scope knows
            /// the name.
            /// </summary>
            private object FindInParentScopes(string name) {
                if (parentValues == null)
                    return null;
                foreach (var parent in parentValues) {
                    if (parent is BindableObject bindable && NameScope.GetNameScope(bindable)?.FindByName(name) is object found)
                        return found;
                }
                return null;
            }

            /// <summary>
            /// Resolution order is the Resources of each VisualElement in parentValues, nearest
            /// first, then Application.Current.Resources; null comes back when no dictionary holds
            /// the key.
            /// </summary>
            private object FindResource(string key) {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                // Reached when no parent has the key or parentValues is null; a missing
                // Application.Current also gives null.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                return null;
            }
        }
    }
}
