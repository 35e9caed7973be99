/*
 * Builds a header row in code: LoadDataTemplate lays out an eight-column Grid, colours it from a
 * resource found by FindResource, and fills each column with a Label whose caption comes from
 * Translate.
 */
using GalraVo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace GalraVo.Views.Order
{
    public partial class TemplateOrderView : ContentView
    {
		private sealed partial class HeaderTemplateLoader
		{
			/// <summary>
			/// Elements searched for resources by FindResource, in array order; when null, only
			/// application resources are searched.
			/// </summary>
			internal object[] parentValues;
			internal TemplateOrderView root;

			internal object LoadDataTemplate()
			{
				// Builds the eight-column header with the padding and column widths of the rows
				// (CreateOrderTemplateItem), so each caption stands over its cells.
				return 
				new Grid{ 
					BackgroundColor=(Color)FindResource("ColorFENNEVOLightGray"),
					Padding = new Thickness(8, 0, 0, 0),
					ColumnSpacing = 0,
					ColumnDefinitions = {
						new ColumnDefinition(){ Width=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40")},
						new ColumnDefinition(),
						new ColumnDefinition(){ Width=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1.2*")},
						new ColumnDefinition(),
						new ColumnDefinition(),
						new ColumnDefinition(),
						new ColumnDefinition(),
						new ColumnDefinition(){ Width=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("48")},
					},Children = {
						Cell(0, " "),
						Cell(1, Translate("1288")),
						Cell(2, Translate("1111")),
						Cell(3, Translate("1114")),
						Cell(4, Translate("1112")),
						Cell(5, Translate("1287")),
						Cell(6, Translate("1283")),
						Cell(7, " ")
					}
				};
			}

			/// <summary>
			/// Returns the first match, so an element earlier in parentValues overrides later ones
			/// and the application; yields null when no source holds the key.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
							return value;
					}
				}
				object appValue = null;
				// Leaves appValue null when there is no current application or resource
				// dictionary.
				Application.Current?.Resources?.TryGetValue(key, out appValue);
				return appValue;
			}

			private static string Translate(string key)
			{
				var extension = new TranslateExtension { Text = key };
				// Calls the extension outside XAML parsing with a new service provider and casts
				// its result to string.
				return (string)((IMarkupExtension)extension).ProvideValue(new XamlServiceProvider());
			}

			private static Label Cell(int column, string text)
			{
				var label = new Label { Text = text };
				// Only the column is set, so every cell stays in the first row.
				Grid.SetColumn(label, column);
				return label;
			}
		}
	}
}
