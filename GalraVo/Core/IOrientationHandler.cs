/*
 * Lets shared code force the screen to landscape or portrait; implementers do the platform work.
 */
namespace GalraVo.Core
{
    public interface IOrientationHandler
    {
        void ForceLandscape();

        void ForcePortrait();
    }
}
