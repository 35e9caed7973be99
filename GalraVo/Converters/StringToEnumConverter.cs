using System;

namespace GalraVo.Converters
{
    /// <summary>
    /// Reads an enum from its name or its number; anything else gives the enum's default.
    /// </summary>
    public static class StringToEnumConverter
    {
        public static T ToEnum<T>(string value) where T : struct, Enum
        {
            return Enum.TryParse<T>(value, true, out var result) ? result : default;
        }
    }
}
