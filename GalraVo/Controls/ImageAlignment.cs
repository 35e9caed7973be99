/*
 * A two-value enum, Left and Right; it uses neither of its imports.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace GalraVo.Controls
{
    public enum ImageAlignment
    {
        Left,
        Right
    }
}
