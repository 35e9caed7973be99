namespace GalraVo.Controls
{
    /// <summary>
    /// Frame of the transfer menu tiles; it adds no behavior of its own to the base frame.
    /// </summary>
    public class CustomFrame : Xamarin.Forms.Frame
    {
    }
}
