/*
 * Maps a key to its translated string.
 */
namespace GalraVo.Core
{
    public interface ITranslateService
    {
        string Translate(string key);
    }
}
