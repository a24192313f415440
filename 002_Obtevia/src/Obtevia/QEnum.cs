using System;

namespace Obtevia
{
    public static class QEnum
    {
        /// <summary>
        /// The member named by text, ignoring case (API payloads write enum names in any case).
        /// </summary>
        public static T Parse<T>(string text) where T : struct, Enum => Enum.Parse<T>(text, ignoreCase: true);

        public static bool TryParse<T>(string text, out T value) where T : struct, Enum => Enum.TryParse(text, ignoreCase: true, out value);
    }
}
