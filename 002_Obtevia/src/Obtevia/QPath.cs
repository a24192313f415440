/*
 * Joins path parts with forward slashes when the first part starts with 'http', and with
 * Path.Combine otherwise.
 */
using System;
using System.IO;

namespace Obtevia {
    public static class QPath {

        public static string Combine(string s1, string s2) {
            if (s1.StartsWith("http")) {
                return FormatSlashes(s1) + "/" + FormatSlashes(s2);
            } else {
                return Path.Combine(s1, s2);
            }
        }

        public static string Combine(string s1, string s2, string s3) {
            return Combine(Combine(s1, s2), s3);
        }

        public static string Combine(string s1, string s2, string s3, string s4) {
            return Combine(Combine(s1, s2, s3), s4);
        }

        public static string FormatSlashes(string relativePath) {
            if (relativePath == null || relativePath == "") { return ""; }
            return relativePath.Trim().Replace('\\', '/').Replace("//", "/").Replace("http:/", "http://").Replace("https:/", "https://").Trim('/');
        }
    }
}
