/*
 * A content view whose LoadingColor property sets the color of its Indicator element. A
 * property-changed callback copies each new color onto that element.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadView : ContentView
    {
		/// <summary>
		/// Defaults to black and binds two-way. The callback does not run for the default, so the
		/// color set in markup shows until the property changes.
		/// </summary>
		public static readonly BindableProperty LoadingColorProperty =
		 BindableProperty.Create(
			 nameof(LoadingColor),
			 typeof(Color),
			 typeof(LoadView),
			 defaultValue: Color.Black,
			 defaultBindingMode: BindingMode.TwoWay,
			 propertyChanged: LoadingColorPropertyChanged);

		static void LoadingColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var control = bindable as LoadView;
			if (control != null)
			{
				// The unboxing cast is safe because the property is typed as Color.
				control.Indicator.Color = (Color)newValue;
			}
		}

		public Color LoadingColor
		{
			get { return (Color)GetValue(LoadingColorProperty); }
			set { SetValue(LoadingColorProperty, value); }
		}

		public LoadView ()
		{
			InitializeComponent();
		}

	}
}
