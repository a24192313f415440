/*
 * Reduces breps and curve lists to CRC-32 based hash codes, and compares lists of asynchronously
 * comparable keys either in order or as multisets. Both hashes feed values into a Crc32 in a fixed
 * sequence, with point coordinates added through AddPoint, and return the inverted checksum as an
 * int. The two comparisons await AsyncEquals per element or use an AsyncDictionary of occurrence
 * counts.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using OblaVio;
using OblaVio.BrepVariants;
using OblaVio.CurveAnalysis;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia {
    public static class GeometryTableUtilities {
        /// <summary>
        /// Empty breps hash to 0. Otherwise the CRC covers a type flag (0 for IwBrep, 1 for
        /// anything else), the face, edge and vertex counts, then every vertex's x, y and z in
        /// enumeration order, so the same points enumerated in a different order give a different
        /// hash.
        /// </summary>
        public static int PlatFormIndependentHash(this Brep brep) {
            if(brep.IsEmpty()) { //sometimes empty breps exists, that means it should be noted as an empty piece of geometry
                return 0;
            }
            var crc = new Crc32();

            crc.Add(brep.Is<IwBrep>() ? 0 : 1);
            crc.Add(brep.FacesCount());
            crc.Add(brep.EdgesCount());
            crc.Add(brep.VerticesCount());

            foreach (var point in brep.EnumerateVertices().Select(v => v.GetPoint())) {
                crc.AddPoint(point);
            }
            return (int) crc.Inverse;
        }

        /// <summary>
        /// Samples each curve over its natural interval and hashes every sample's coordinates; the
        /// order of the curves and of their samples affects the result.
        /// </summary>
        public static int PlatFormIndependentHash(this List<IwCurve> curves)
        {
            var crc = new Crc32();

            var points = curves
                .SelectMany(c => CurveAnalysis.SampleCurve(c, c.NaturalInterval));
            
            foreach (var point in points)
            {
                crc.AddPoint(point);
            }

            return (int)crc.Inverse;
        }
        
        /// <summary>
        /// Returns false when the counts differ; otherwise it compares pairs at equal indexes with
        /// AsyncEquals and stops at the first mismatch.
        /// </summary>
        public static async Task<bool> SequenceAsyncEquals<T>(this IList<T> thisList, IList<T> otherList) where T : IAsyncDictionaryKey {
            var thisCount = thisList.Count();
            if(thisCount != otherList.Count()) {
                return false;
            }

            for(int i = 0; i < thisCount; i++ ) {
                if(await thisList[i].AsyncEquals(otherList[i]) == false) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Order-insensitive multiset comparison: each key of the first list raises its count, each
        /// key of the second lowers it, a key missing from the first list returns false at once,
        /// and equality needs every count back at zero. For [a, a, b] against [a, b, b], counts
        /// a=2, b=1 drop to a=1, b=-1, so the result is false.
        /// </summary>
        public static async Task<bool> ScrambledAsyncEquals<T>(this IEnumerable<T> thisList, IEnumerable<T> otherList) where T : IAsyncDictionaryKey {
            var count = new AsyncDictionary<T, int>();
            foreach(var key in thisList) {
                var (found, value) = await count.TryGetValue(key);
                if(found == true) {
                    await count.Add(key, value + 1);
                } else {
                    await count.Add(key, 1);
                }
            }
            foreach(var key in otherList){
                var (found, value) = await count.TryGetValue(key);
                if(found == true) {
                    await count.Add(key, value - 1);
                } else {
                    return false;
                }
            }

            return count.Values().All(c => c == 0);
        }

        private static void AddPoint(this Crc32 crc, IwVector3d point) {
            // The coordinates always go in x, y, z order, so equal points contribute identical
            // byte sequences.
            crc.Add(point.x);
            crc.Add(point.y);
            crc.Add(point.z);
        }
    }

}
