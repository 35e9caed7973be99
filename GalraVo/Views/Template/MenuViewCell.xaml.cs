/*
 * A list cell with bindable MenuName and FileImageSource properties. The constructor loads the
 * markup and then makes the cell its own binding context, so bindings in that markup read these
 * two properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuViewCell : ViewCell
    {

		/// <summary>
		/// The positional arguments give a null default and one-way binding, with no validation,
		/// change or coercion callbacks.
		/// </summary>
		public static readonly BindableProperty MenuNameProperty = BindableProperty.Create(nameof(MenuName), typeof(string),
			typeof(MenuViewCell), null, BindingMode.OneWay, null, null,null,null);

		public string MenuName
		{
			get
			{
				return (string)GetValue(MenuNameProperty);
			}
			set
			{
				SetValue(MenuNameProperty, value);
			}
		}

		public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(FileImageSource),
			typeof(MenuViewCell), null, BindingMode.OneWay, null, null, null, null);

		public FileImageSource ImageSource
		{
			get
			{
				return (FileImageSource)GetValue(ImageSourceProperty);
			}
			set
			{
				SetValue(ImageSourceProperty, value);
			}
		}
		public MenuViewCell()
        {
            InitializeComponent();
			// This runs after InitializeComponent, so bindings in the markup that have no source
			// of their own resolve against this cell's properties.
			this.BindingContext = this;
        }
    }
}
