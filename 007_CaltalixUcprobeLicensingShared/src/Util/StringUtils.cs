/*
 * Trims surrounding whitespace from a string, passing null through as null instead of throwing.
 */
using System;

namespace Caltalix.Ucprobe.Licensing.Shared.Util {
    public static class StringUtils {
        public static string NullableTrim(this string stringToTrim) {
            if (stringToTrim == null) return null;
            return stringToTrim.Trim();
        }
    }
}
