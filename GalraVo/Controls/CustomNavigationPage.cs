/*
 * Navigation page whose bar uses the app's toolbar green from ColorConstants, with white bar text.
 */
using static GalraVo.Configurations.AppConstants;
using Xamarin.Forms;

namespace GalraVo.Controls
{
    public class CustomNavigationPage : NavigationPage
    {
        
        public CustomNavigationPage() 
        {
            BarBackgroundColor =  ColorConstants.ColorFENNEVOToolbarGreen;
            BarTextColor = Color.White;
        }
    }
}
