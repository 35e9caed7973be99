/*
 * A ScrollView subclass that adds no behavior of its own.
 */
namespace GalraVo.Controls
{
    public class CustomScrollView : Xamarin.Forms.ScrollView
    {
        #region Constructor
        public CustomScrollView()
        {
        }
        #endregion
    }
}
