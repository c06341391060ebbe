/*
 * Extension method that returns true for null, empty, or strings that trim to nothing.
 */
using System;

namespace ProtoSharp {
    static class StringHelper {
        public static bool IsNullOrWhiteSpace(this string target) {
            if (String.IsNullOrEmpty(target)) {
                return true;
            } else if (target.Trim() == String.Empty) {
                return true;
            }
            return false;
        }
    }
}
