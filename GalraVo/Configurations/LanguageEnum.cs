/*
 * Members are numbered from 1, so default(LanguageEnum), 0, matches neither member.
 */
namespace GalraVo.Configurations
{
    public enum LanguageEnum
    {
        Vietnamese = 1,
        English = 2
    }
}
