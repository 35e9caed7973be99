/*
 * A content view with a bindable IsShowLine flag that shows or hides its MyLineView element.
 * Setting the property, in code or through a binding, runs a static callback that copies the new
 * value onto that element's IsVisible.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LineView : ContentView
    {
		/// <summary>
		/// Defaults to true and binds two-way, so a bound source can also be written back.
		/// </summary>
		public static readonly BindableProperty IsShowLineProperty =
		 BindableProperty.Create(
			 nameof(IsShowLine),
			 typeof(bool),
			 typeof(LineView),
			 defaultValue: true,
			 defaultBindingMode: BindingMode.TwoWay,
			 propertyChanged: IsShowLinePropertyChanged);

		/// <summary>
		/// Xamarin.Forms runs this only when the value actually changes, so the default of true is
		/// never pushed here.
		/// </summary>
		static void IsShowLinePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var control = bindable as LineView;
			if (control != null)
			{
				control.MyLineView.IsVisible = (bool)newValue;
			}
		}

		public bool IsShowLine
		{
			get { return (bool)GetValue(IsShowLineProperty); }
			set { SetValue(IsShowLineProperty, value); }
		}

		public LineView ()
		{
			InitializeComponent();
		}

	}
}
