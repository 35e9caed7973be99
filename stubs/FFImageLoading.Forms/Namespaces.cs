// Stands in for FFImageLoading's CacheType enum and ITransformation interface.
namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        Memory,
        Disk,
        All,
        None
    }
}

namespace FFImageLoading.Work
{
    // What CachedImage.Transformations holds; the transformations themselves draw nothing here.
    public interface ITransformation
    {
    }
}
