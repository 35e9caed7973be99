/*
 * Declares two enums: AlignmentEntry positions, and ChartType with Normal and Compact.
 */
using Xamarin.Forms;
namespace GalraVo.Controls
{
    public enum AlignmentEntry
    {
        Left,
        Right,
        Center,
        Top,
        Button
    }

    public enum ChartType
    {
        Normal, Compact
    }
}
