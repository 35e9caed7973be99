// Stands in for FFImageLoading.Transformations.CornersTransformation: keeps which corners are rounded and by how much; nothing is drawn.
using System;
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    [Flags]
    public enum CornerTransformType
    {
        TopLeftRounded = 1,
        TopRightRounded = 2,
        BottomLeftRounded = 4,
        BottomRightRounded = 8,
        AllRounded = TopLeftRounded | TopRightRounded | BottomLeftRounded | BottomRightRounded
    }

    public class CornersTransformation : ITransformation
    {
        public CornerTransformType CornersTransformType { get; set; } = CornerTransformType.AllRounded;

        public double BottomLeftCornerSize { get; set; }
    }
}
