/*
 * Creates a random 26-character id, taking each character from the 62 digits and letters by
 * reducing four fresh random bytes modulo 62.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Obtevia {
    public static class VersionId {

        private const string _base62CharTable = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        public static string New() {
            using (var rng = RandomNumberGenerator.Create()) {
                var bytes = new byte[4];
                var id = new string(Enumerable.Range(0, 26).Select(x => {
                    rng.GetBytes(bytes);
                    // The modulo keeps every index within 0 to 61.
                    return _base62CharTable[(int)(BitConverter.ToUInt32(bytes, 0) % (uint)_base62CharTable.Length)];
                }).ToArray());
                return id;
            }
        }
    }
}
