using Xamarin.Forms;

namespace GalraVo.Effects
{
    /// <summary>
    /// Asks the platform to show every tab of the bottom tab bar with its title, without the
    /// shifting mode; a platform without an effect registered under this name ignores it.
    /// </summary>
    public class NoShiftEffect : RoutingEffect
    {
        public NoShiftEffect() : base("GalraVo.NoShiftEffect")
        {
        }
    }
}
