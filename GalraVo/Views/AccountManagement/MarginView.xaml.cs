/*
 * Code-behind for a XAML content view whose two tap handlers each flip an icon between 0 and 180
 * degrees with a 250 ms rotation animation.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.AccountManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarginView : ContentView
    {
        public MarginView()
        {
            InitializeComponent();
        }

        private void IconOpenFENNEVOBalance_Tapped(object sender, EventArgs e)
        {
            // Only an exact rotation of 0 counts as closed; any other angle, including one
            // mid-animation, turns the icon back to 0.
            if (IconOpenFENNEVOBalance.Rotation == 0)
            {
                IconOpenFENNEVOBalance.RotateTo(180, 250);               
            }
            else 
            {
                IconOpenFENNEVOBalance.RotateTo(0, 250);               
            }
        }

        private void IconOpenVSDRal_Tapped(object sender, EventArgs e)
        {
            // Same toggle as above, applied to the second icon.
            if (IconOpenVSDRal.Rotation == 0)
            {
                IconOpenVSDRal.RotateTo(180, 250);               
            }
            else 
            {
                IconOpenVSDRal.RotateTo(0, 250);               
            }
        }
    }
}
