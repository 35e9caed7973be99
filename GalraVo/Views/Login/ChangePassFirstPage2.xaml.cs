/*
 * Shows a compiled-XAML page whose layout loads in the constructor and which ignores the hardware
 * back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Login
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChangePassFirstPage2 : ContentPage
	{
		public ChangePassFirstPage2()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Returning true marks the back press as handled, so the user cannot leave this page that
        /// way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            //Do nothing
            return true;
        }
    }
}
