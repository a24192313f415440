/*
 * Keeps a mesh's triangles as indices into a shared position array, and each triangle carries
 * three packed normals and a set of edge and occlusion switches. Create builds a mesh from raw
 * position triangles: it merges equal positions, rotates each triangle into a canonical order,
 * drops degenerate ones and folds duplicates together. Read and BinaryWrite round-trip the mesh
 * through a binary format whose index width depends on the position count. The enumerators turn
 * the indices back into render vertices, material triangles and edges. The selection tests use
 * bounding boxes that are cached lazily, one per bucket of 1000 triangles. Every method that
 * resolves indices expects the same position array the mesh was built or read against.
 */
using Newtonsoft.Json.Serialization;
using Obtevia.SystemNumericsExtensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;

namespace Obtevia.MeshModel
{
    internal class TriangleMesh
    {


        /// <summary>
        /// Collects every occurrence of one canonical index triple while Create runs. The first
        /// occurrence keeps its packed normals unchanged. Each later occurrence decodes the normals
        /// to vectors and sums them per corner, so the stored result is the renormalized average
        /// direction and no re-encode is paid for triangles that occur only once.
        /// </summary>
        public struct GroupedTriangleData
        {
            /// <summary>
            /// Holds the normals only while _single is true; after a merge it is left at its
            /// default value and is not read.
            /// </summary>
            private readonly TriangleNormals _normals;
            /// <summary>
            /// Running per-corner sums of the decoded normals. They are meaningful only once
            /// _single is false, and they are normalized only when PackedNormals is read.
            /// </summary>
            private readonly Vector3 _n1, _n2, _n3;
            public readonly TriangleSwitches Switches;
            /// <summary>
            /// Selects which of the two stores is live: the packed _normals, or the summed vectors.
            /// </summary>
            private readonly bool _single;

            /// <summary>
            /// For a merged triangle, each summed corner vector is normalized and re-encoded. For
            /// example, two unit normals along +X and +Y sum to (1,1,0), which becomes
            /// (0.707,0.707,0) before encoding.
            /// </summary>
            public TriangleNormals PackedNormals => _single ? _normals : 
                new TriangleNormals(
                    NormalUtils.EncodeToYawPitch(Vector3.Normalize(_n1)), 
                    NormalUtils.EncodeToYawPitch(Vector3.Normalize(_n2)),
                    NormalUtils.EncodeToYawPitch(Vector3.Normalize(_n3)));

            /// <summary>
            /// Starts a group from its first triangle. The vector sums are zeroed because this path
            /// never uses them.
            /// </summary>
            public GroupedTriangleData(TriangleNormals normals, TriangleSwitches switches)
            {
                _normals = normals;
                _n1 = _n2 = _n3 = new Vector3();
                Switches = switches;
                _single = true;
            }
            /// <summary>
            /// Folds one more triangle into an existing group and returns a new value, because the
            /// struct's fields are readonly. The caller must store the result back in place of the
            /// old value.
            /// </summary>
            public GroupedTriangleData(GroupedTriangleData former, TriangleNormals normals, TriangleSwitches switches)
            {
                _normals = new TriangleNormals();
                // On the first merge, the earlier triangle's normals exist only in packed form, so
                // they are decoded and added alongside the new triangle's normals.
                if (former._single)
                { 
                    _n1 = NormalUtils.DecodeFromYawPitch(former._normals.N1) + NormalUtils.DecodeFromYawPitch(normals.N1);
                    _n2 = NormalUtils.DecodeFromYawPitch(former._normals.N2) + NormalUtils.DecodeFromYawPitch(normals.N2);
                    _n3 = NormalUtils.DecodeFromYawPitch(former._normals.N3) + NormalUtils.DecodeFromYawPitch(normals.N3);
                }
                else
                {
                    // Later merges add to the sums already held, so N occurrences give the sum of
                    // N decoded normals per corner.
                    _n1 = former._n1 + NormalUtils.DecodeFromYawPitch(normals.N1);
                    _n2 = former._n2 + NormalUtils.DecodeFromYawPitch(normals.N2);
                    _n3 = former._n3 + NormalUtils.DecodeFromYawPitch(normals.N3);
                }
                // The merged switches depend on TriangleSwitches.Combine, and the group keeps
                // whatever that returns.
                Switches = TriangleSwitches.Combine(former.Switches, switches);
                _single = false;
            }
        }


        /// <summary>
        /// Covers one run of up to 1000 consecutive triangles together with the axis-aligned box
        /// around their vertices. GetBucket produces it and the selection queries use it to skip
        /// whole runs.
        /// </summary>
        public struct Bucket
        {
            public Vector3Bounds Bounds;
            // We could store double the amount of TriangleEndIndex and not need the TriangleStartIndex,
            // but it is cleaner to have this and the performance difference is not clear (might slow SelectionQuery though)
            public int TriangleStartIndex;
            /// <summary>
            /// Exclusive end of the run. For the last bucket it is clipped to the triangle count.
            /// </summary>
            public int TriangleEndIndex;
        }
        /// <summary>
        /// Stores the triangles in one of three typed lists, byte, ushort or int, and the other
        /// methods test which one is non-null.
        /// </summary>
        IndexTriangleList _positionIndexTriangles;
        /// <summary>
        /// Per-bucket bounds cache that GetBucket fills. An entry whose Min.X is greater than its
        /// Max.X has not been computed yet.
        /// </summary>
        List<(Vector3 Min, Vector3 Max)> _bucketBounds;
        /// <summary>
        /// Bucket size used by NumBuckets and GetBucket. Changing it also changes which triangles
        /// share a cached bound.
        /// </summary>
        const int _numTrianglesPerBucket = 1000;


        public IndexTriangleList IndexTriangles => _positionIndexTriangles;
        public int TriangleCount => _positionIndexTriangles.Count;

        /// <summary>
        /// Ceiling division without floating point. 0 triangles gives 0 buckets, 1000 gives 1 and
        /// 1001 gives 2.
        /// </summary>
        public int NumBuckets => (IndexTriangles.Count - 1 + _numTrianglesPerBucket) / _numTrianglesPerBucket;

        /// <summary>
        /// Reads the layout that BinaryWrite produces. It starts with two Int32 counts: triangles
        /// with all switches off, then the others. The first group follows as three indices plus
        /// normals each. The second group follows with an extra switch byte per triangle. Index
        /// width comes from positions.Count: up to 256 uses bytes, up to 65536 uses UInt16, and
        /// above that uses Int32. This matches the writer only when its positionCount equals this
        /// count.
        /// </summary>
        public static async Task<TriangleMesh> Read(BinaryReader reader, NatNumVector3Array positions)
        {
            // Both counts come straight from the stream and are validated before any array is
            // allocated.
            int positionIndexTrianglesAllSwitchesOffCount = reader.ReadInt32();
            int positionIndexTrianglesOtherSwitchesCount = reader.ReadInt32();
            if (positionIndexTrianglesAllSwitchesOffCount < 0 || positionIndexTrianglesOtherSwitchesCount < 0)
                throw new InvalidDataException("Negative triangle count.");
            // The sum is taken in long so that two large Int32 counts cannot wrap to a small or
            // negative total before the range check. The remaining-length check that follows
            // allows, for example, at most 3 triangles when 10 bytes are left.
            long totalTriangleCount = (long)positionIndexTrianglesAllSwitchesOffCount + positionIndexTrianglesOtherSwitchesCount;
            if (totalTriangleCount > int.MaxValue)
                throw new InvalidDataException("Triangle count out of range.");
            // Each triangle occupies at least three index bytes in the stream.
            if (reader.BaseStream.CanSeek && totalTriangleCount > (reader.BaseStream.Length - reader.BaseStream.Position) / 3)
                throw new InvalidDataException("Triangle count exceeds the remaining data.");
            // After the checks above, the narrowing to int cannot lose value.
            int nrOfPositionIndexTriangles = (int)totalTriangleCount;
            int positionCount = positions.Count;

            // The byte width is chosen for up to 256 positions because valid indices then run from
            // 0 to 255. CheckedPositionIndex still rejects any byte at or above the actual count.
            if (positions.Count <= 256)
            {
                IndexTriangle<byte>[] positionIndexTriangles = new IndexTriangle<byte>[nrOfPositionIndexTriangles];
                // The off-switch triangles come first and carry no flag byte, so their switches
                // are set to TriangleSwitches.Off.
                for (int positionIndexTriangleIndex = 0; positionIndexTriangleIndex < positionIndexTrianglesAllSwitchesOffCount; positionIndexTriangleIndex++)
                {
                    // Hands control back every 25 triangles so a long read does not hold the
                    // caller's context for its whole duration.
                    if (positionIndexTriangleIndex % 25 == 0)
                        await TaskYielder.Yield(false);

                    positionIndexTriangles[positionIndexTriangleIndex] = new IndexTriangle<byte>(
                        (byte)CheckedPositionIndex(reader.ReadByte(), positionCount),
                        (byte)CheckedPositionIndex(reader.ReadByte(), positionCount),
                        (byte)CheckedPositionIndex(reader.ReadByte(), positionCount),
                        TriangleNormals.Read(reader),
                        TriangleSwitches.Off);
                }
                // The second group continues in the same array after the first. Each entry here
                // ends with one flag byte that is cast to TriangleFlags.
                for (int minorPositionIndexTriangleIndex = positionIndexTrianglesAllSwitchesOffCount; minorPositionIndexTriangleIndex < nrOfPositionIndexTriangles; minorPositionIndexTriangleIndex++)
                {
                    if (minorPositionIndexTriangleIndex % 25 == 0)
                        await TaskYielder.Yield(false);

                    positionIndexTriangles[minorPositionIndexTriangleIndex] = new IndexTriangle<byte>(
                        (byte)CheckedPositionIndex(reader.ReadByte(), positionCount),
                        (byte)CheckedPositionIndex(reader.ReadByte(), positionCount),
                        (byte)CheckedPositionIndex(reader.ReadByte(), positionCount),
                        TriangleNormals.Read(reader),
                        new TriangleSwitches((TriangleFlags)reader.ReadByte()));
                }
                var indexTriangleList = new IndexTriangleList(positionIndexTriangles);
                return new TriangleMesh(indexTriangleList);
            }
            else if (positions.Count <= 65536)
            {
                // The UInt16 layout is used for 257 to 65536 positions. Its structure is identical
                // to the byte branch, with only the index reads wider.
                IndexTriangle<ushort>[] positionIndexTriangles = new IndexTriangle<ushort>[nrOfPositionIndexTriangles];
                for (int positionIndexTriangleIndex = 0; positionIndexTriangleIndex < positionIndexTrianglesAllSwitchesOffCount; positionIndexTriangleIndex++)
                {
                    if (positionIndexTriangleIndex % 25 == 0)
                        await TaskYielder.Yield(false);

                    positionIndexTriangles[positionIndexTriangleIndex] = new IndexTriangle<ushort>(
                        (ushort)CheckedPositionIndex(reader.ReadUInt16(), positionCount),
                        (ushort)CheckedPositionIndex(reader.ReadUInt16(), positionCount),
                        (ushort)CheckedPositionIndex(reader.ReadUInt16(), positionCount),
                        TriangleNormals.Read(reader),
                        TriangleSwitches.Off);
                }
                for (int minorPositionIndexTriangleIndex = positionIndexTrianglesAllSwitchesOffCount; minorPositionIndexTriangleIndex < nrOfPositionIndexTriangles; minorPositionIndexTriangleIndex++)
                {
                    if (minorPositionIndexTriangleIndex % 25 == 0)
                        await TaskYielder.Yield(false);

                    positionIndexTriangles[minorPositionIndexTriangleIndex] = new IndexTriangle<ushort>(
                        (ushort)CheckedPositionIndex(reader.ReadUInt16(), positionCount),
                        (ushort)CheckedPositionIndex(reader.ReadUInt16(), positionCount),
                        (ushort)CheckedPositionIndex(reader.ReadUInt16(), positionCount),
                        TriangleNormals.Read(reader),
                        new TriangleSwitches((TriangleFlags)reader.ReadByte()));
                }
                var indexTriangleList = new IndexTriangleList(positionIndexTriangles);
                return new TriangleMesh(indexTriangleList);
            }
            else
            {
                // The Int32 layout is used for more than 65536 positions. The indices are read
                // signed, so negative values are caught by CheckedPositionIndex.
                IndexTriangle<int>[] positionIndexTriangles = new IndexTriangle<int>[nrOfPositionIndexTriangles];
                for (int positionIndexTriangleIndex = 0; positionIndexTriangleIndex < positionIndexTrianglesAllSwitchesOffCount; positionIndexTriangleIndex++)
                {
                    if (positionIndexTriangleIndex % 25 == 0)
                        await TaskYielder.Yield(false);

                    positionIndexTriangles[positionIndexTriangleIndex] = new IndexTriangle<int>(
                        CheckedPositionIndex(reader.ReadInt32(), positionCount),
                        CheckedPositionIndex(reader.ReadInt32(), positionCount),
                        CheckedPositionIndex(reader.ReadInt32(), positionCount),
                        TriangleNormals.Read(reader),
                        TriangleSwitches.Off);
                }
                for (int minorPositionIndexTriangleIndex = positionIndexTrianglesAllSwitchesOffCount; 
                        minorPositionIndexTriangleIndex < nrOfPositionIndexTriangles; 
                        minorPositionIndexTriangleIndex++)
                {
                    if (minorPositionIndexTriangleIndex % 25 == 0)
                        await TaskYielder.Yield(false);

                    positionIndexTriangles[minorPositionIndexTriangleIndex] = new IndexTriangle<int>(
                        CheckedPositionIndex(reader.ReadInt32(), positionCount),
                        CheckedPositionIndex(reader.ReadInt32(), positionCount),
                        CheckedPositionIndex(reader.ReadInt32(), positionCount),
                        TriangleNormals.Read(reader),
                        new TriangleSwitches((TriangleFlags)reader.ReadByte()));
                }
                var indexTriangleList = new IndexTriangleList(positionIndexTriangles);
                return new TriangleMesh(indexTriangleList);
            }
        }

        // Create a TriangleMesh from raw input data. This functions purpose is to moderize the input, filter degenerate
        // triangles and other forms of compression.
        public static TriangleMesh Create(List<Vector3<uint>> positions, Dictionary<Vector3<uint>, int> positionIndices, 
            in IEnumerable<PositionTriangle> vertexTriangles)
        {
            // Maps each canonical index triple to its accumulated data. The dictionary is borrowed
            // from a pool and returned on both exit paths, so an exception thrown during the loop
            // leaves it unreturned.
            Dictionary<TriangleIndices<int>, GroupedTriangleData> positionIndexTriangles;
            ObjectPooling.Get(out positionIndexTriangles);
            foreach (var vertexTriangle in vertexTriangles)
            {
                var t = vertexTriangle;
                // Remembers the list length so that positions added only for a triangle that is
                // later rejected can be rolled back.
                int nrPositionsBeforeIndexing = positions.Count;
                // Index appends unseen positions to both positions and positionIndices. This makes
                // equal coordinates share one index across every triangle, including positions the
                // caller had already filled in.
                int h = Index(positionIndices, positions, t.Positions.P1);
                int i = Index(positionIndices, positions, in t.Positions.P2);
                int k = Index(positionIndices, positions, in t.Positions.P3);

                TriangleIndices<int> i2k;
                TriangleNormals n;
                TriangleSwitches switches;

                // Two positions equal. Remove positions and map that are unused if included.

                if (h < i && h < k && i != k)
                {
                    // When h is strictly smallest and the other two differ, the order is already
                    // canonical and the normals and switches stay as they are.
                    i2k = new TriangleIndices<int>(h, i, k);
                    n = t.Normals;
                    switches = t.Switches;
                }
                else if (i < k && i < h && k != h)
                {
                    // A cyclic rotation that keeps the winding unchanged and puts the smallest
                    // index first. Normals and edge flags rotate with it. For example, indices
                    // (5,2,7) become (2,7,5): old edge 2-3 becomes edge 1-2, old 3-1 becomes 2-3,
                    // and old 1-2 becomes 3-1.
                    i2k = new TriangleIndices<int>(i, k, h);
                    n = new TriangleNormals(t.Normals.N2, t.Normals.N3, t.Normals.N1);
                    switches = new TriangleSwitches(t.Switches.Edge23, t.Switches.Edge31, t.Switches.Edge12, t.Switches.TriOccluded, t.Switches.Multiple);
                }
                else if (k < h && k < i && h != i)
                {
                    // Here the third index is smallest, so for example (8,9,4) becomes (4,8,9) and
                    // normals and edge flags rotate one step the other way.
                    i2k = new TriangleIndices<int>(k, h, i);
                    n = new TriangleNormals(t.Normals.N3, t.Normals.N1, t.Normals.N2);
                    switches = new TriangleSwitches(t.Switches.Edge31, t.Switches.Edge12, t.Switches.Edge23, t.Switches.TriOccluded, t.Switches.Multiple);
                }
                else
                {
                    // No need to include this point since it is situated at e.g. a collapsed extrusion. Remove it if added.
                    if (positions.Count > nrPositionsBeforeIndexing)
                    {
                        // This branch is reached whenever two indices are equal, for example
                        // (3,3,5). Only indices at or past the saved length were added by this
                        // triangle, so only those are removed from the map. Removing the same key
                        // twice is harmless.
                        if (h >= nrPositionsBeforeIndexing)
                            positionIndices.Remove(positions[h]);
                        if (i >= nrPositionsBeforeIndexing)
                            positionIndices.Remove(positions[i]);
                        if (k >= nrPositionsBeforeIndexing)
                            positionIndices.Remove(positions[k]);
                        // The new positions are always the tail of the list, so truncating it
                        // restores the list's exact previous state.
                        positions.RemoveRange(nrPositionsBeforeIndexing, positions.Count - nrPositionsBeforeIndexing);
                    }
                    continue;
                }
                // Two input triangles with the same canonical triple, and so the same winding,
                // merge into one entry. The mirrored triple (h,k,i) is a different key and stays
                // separate.
                if (positionIndexTriangles.TryGetValue(i2k, out var v))
                {
                    positionIndexTriangles[i2k] = new GroupedTriangleData(v, n, switches);
                }
                else
                {
                    positionIndexTriangles[i2k] = new GroupedTriangleData(n, switches);
                }
            }
            // Returns null rather than an empty mesh when every input triangle was degenerate or
            // the input was empty, so callers must handle null.
            if (positionIndexTriangles.Count == 0)
            {
                ObjectPooling.Return(positionIndexTriangles);
                return null;
            }
            // Every created mesh uses the int index list, whatever the position count. BinaryWrite
            // sorts the triangles, so the file order does not depend on the dictionary's
            // enumeration order.
            var indexTriangles = new IndexTriangleList(positionIndexTriangles.Select(
                kvp => new IndexTriangle<int>(kvp.Key, kvp.Value.PackedNormals, kvp.Value.Switches)).ToArray());
            var triangleMesh = new TriangleMesh(indexTriangles);

            ObjectPooling.Return(positionIndexTriangles);
            return triangleMesh;
        }

        /// <summary>
        /// Rejects indices that fall outside [0, positionCount) while reading. A negative or
        /// too-large index in the stream therefore fails at load time instead of when the positions
        /// are looked up later.
        /// </summary>
        private static int CheckedPositionIndex(int index, int positionCount)
        {
            if (index < 0 || index >= positionCount)
                throw new InvalidDataException("Position index out of range.");
            return index;
        }

        /// <summary>
        /// The mesh keeps the given list as it is, and only the bucket bounds are added to it
        /// later.
        /// </summary>
        private TriangleMesh(in IndexTriangleList positionIndexTriangles)
        {
            _positionIndexTriangles = positionIndexTriangles;
        }

        /// <summary>
        /// Returns the existing index of value or appends it. The dictionary value always equals
        /// the element's position in the list, which the rollback in Create relies on.
        /// </summary>
        private static int Index(in Dictionary<Vector3<uint>, int> valueIndices, in List<Vector3<uint>> values, in Vector3<uint> value)
        {
            int index;
            if (!valueIndices.TryGetValue(value, out index))
            {
                index = values.Count;
                valueIndices[value] = values.Count;
                values.Add(value);
            }
            return index;
        }

        /// <summary>
        /// Writes the format Read expects. It picks the typed list that is present and sorts it by
        /// the triangle type's own ordering. It then splits the triangles into zero-switch and
        /// non-zero-switch groups and writes each group with an index width chosen from
        /// positionCount by the same 256 and 65536 thresholds Read applies. The narrowing casts
        /// keep values intact only while every index is below positionCount.
        /// </summary>
        public void BinaryWrite(in BinaryWriter writer, int positionCount)
        {
            // Only one typed list is expected to be set, and the list is tested from the widest
            // type to the narrowest.
            if (_positionIndexTriangles.IntList != null)
            {
                // Both lists are sized to the full count so neither one reallocates, whichever way
                // the triangles split.
                List<IndexTriangle<int>> positionIndexTrianglesAllSwitchesOff = new List<IndexTriangle<int>>(_positionIndexTriangles.Count),
                    positionIndexTrianglesOtherSwitches = new List<IndexTriangle<int>>(_positionIndexTriangles.Count);
                foreach (var t in _positionIndexTriangles.IntList.OrderBy(t => t))
                {
                    // Triangles whose switch value is zero are written without the flag byte. Read
                    // gives them TriangleSwitches.Off in its first loop, which is why this group
                    // has to be written first.
                    if (t.Switches.Value == 0)
                        positionIndexTrianglesAllSwitchesOff.Add(t);
                    else
                        positionIndexTrianglesOtherSwitches.Add(t);
                }

                // The two counts come before any triangle data, in the same order Read consumes
                // them.
                writer.Write(positionIndexTrianglesAllSwitchesOff.Count);
                writer.Write(positionIndexTrianglesOtherSwitches.Count);
                // Read picks the width from positions.Count, not from the list type, so the width
                // here is chosen from positionCount as well.
                if (positionCount <= 256)
                {
                    foreach (var t in positionIndexTrianglesAllSwitchesOff)
                    {
                        writer.Write((byte)t.I1);
                        writer.Write((byte)t.I2);
                        writer.Write((byte)t.I3);
                        t.Normals.Write(writer);
                    }
                    foreach (var t in positionIndexTrianglesOtherSwitches)
                    {
                        writer.Write((byte)t.I1);
                        writer.Write((byte)t.I2);
                        writer.Write((byte)t.I3);
                        t.Normals.Write(writer);
                        writer.Write((byte)t.Switches.Value);
                    }
                }
                else if (positionCount <= 65536)
                {
                    foreach (var t in positionIndexTrianglesAllSwitchesOff)
                    {
                        writer.Write((ushort)t.I1);
                        writer.Write((ushort)t.I2);
                        writer.Write((ushort)t.I3);
                        t.Normals.Write(writer);
                    }
                    foreach (var t in positionIndexTrianglesOtherSwitches)
                    {
                        writer.Write((ushort)t.I1);
                        writer.Write((ushort)t.I2);
                        writer.Write((ushort)t.I3);
                        t.Normals.Write(writer);
                        writer.Write((byte)t.Switches.Value);
                    }
                }
                else
                {
                    foreach (var t in positionIndexTrianglesAllSwitchesOff)
                    {
                        writer.Write(t.I1);
                        writer.Write(t.I2);
                        writer.Write(t.I3);
                        t.Normals.Write(writer);
                    }
                    foreach (var t in positionIndexTrianglesOtherSwitches)
                    {
                        writer.Write(t.I1);
                        writer.Write(t.I2);
                        writer.Write(t.I3);
                        t.Normals.Write(writer);
                        writer.Write((byte)t.Switches.Value);
                    }
                }
            }
            else if (_positionIndexTriangles.UshortList != null)
            {
                // Same as the int branch for a ushort list. The middle width writes the ushort
                // fields directly, which produces the same two bytes that a cast would.
                List<IndexTriangle<ushort>> positionIndexTrianglesAllSwitchesOff = new List<IndexTriangle<ushort>>(_positionIndexTriangles.Count),
                    positionIndexTrianglesOtherSwitches = new List<IndexTriangle<ushort>>(_positionIndexTriangles.Count);
                foreach (var t in _positionIndexTriangles.UshortList.OrderBy(t => t))
                {
                    if (t.Switches.Value == 0)
                        positionIndexTrianglesAllSwitchesOff.Add(t);
                    else
                        positionIndexTrianglesOtherSwitches.Add(t);
                }

                writer.Write(positionIndexTrianglesAllSwitchesOff.Count);
                writer.Write(positionIndexTrianglesOtherSwitches.Count);
                if (positionCount <= 256)
                {
                    foreach (var t in positionIndexTrianglesAllSwitchesOff)
                    {
                        writer.Write((byte)t.I1);
                        writer.Write((byte)t.I2);
                        writer.Write((byte)t.I3);
                        t.Normals.Write(writer);
                    }
                    foreach (var t in positionIndexTrianglesOtherSwitches)
                    {
                        writer.Write((byte)t.I1);
                        writer.Write((byte)t.I2);
                        writer.Write((byte)t.I3);
                        t.Normals.Write(writer);
                        writer.Write((byte)t.Switches.Value);
                    }
                }
                else if (positionCount <= 65536)
                {
                    foreach (var t in positionIndexTrianglesAllSwitchesOff)
                    {
                        writer.Write(t.I1);
                        writer.Write(t.I2);
                        writer.Write(t.I3);
                        t.Normals.Write(writer);
                    }
                    foreach (var t in positionIndexTrianglesOtherSwitches)
                    {
                        writer.Write(t.I1);
                        writer.Write(t.I2);
                        writer.Write(t.I3);
                        t.Normals.Write(writer);
                        writer.Write((byte)t.Switches.Value);
                    }
                }
                else
                {
                    foreach (var t in positionIndexTrianglesAllSwitchesOff)
                    {
                        writer.Write((int)t.I1);
                        writer.Write((int)t.I2);
                        writer.Write((int)t.I3);
                        t.Normals.Write(writer);
                    }
                    foreach (var t in positionIndexTrianglesOtherSwitches)
                    {
                        writer.Write((int)t.I1);
                        writer.Write((int)t.I2);
                        writer.Write((int)t.I3);
                        t.Normals.Write(writer);
                        writer.Write((byte)t.Switches.Value);
                    }
                }
            }
            else
            {
                // Reached when neither the int list nor the ushort list is set, so the byte list
                // is assumed to be present.
                List<IndexTriangle<byte>> positionIndexTrianglesAllSwitchesOff = new List<IndexTriangle<byte>>(_positionIndexTriangles.Count),
                    positionIndexTrianglesOtherSwitches = new List<IndexTriangle<byte>>(_positionIndexTriangles.Count);
                foreach (var t in _positionIndexTriangles.ByteList.OrderBy(t => t))
                {
                    if (t.Switches.Value == 0)
                        positionIndexTrianglesAllSwitchesOff.Add(t);
                    else
                        positionIndexTrianglesOtherSwitches.Add(t);
                }

                writer.Write(positionIndexTrianglesAllSwitchesOff.Count);
                writer.Write(positionIndexTrianglesOtherSwitches.Count);
                if (positionCount <= 256)
                {
                    foreach (var t in positionIndexTrianglesAllSwitchesOff)
                    {
                        writer.Write((byte)t.I1);
                        writer.Write((byte)t.I2);
                        writer.Write((byte)t.I3);
                        t.Normals.Write(writer);
                    }
                    foreach (var t in positionIndexTrianglesOtherSwitches)
                    {
                        writer.Write((byte)t.I1);
                        writer.Write((byte)t.I2);
                        writer.Write((byte)t.I3);
                        t.Normals.Write(writer);
                        writer.Write((byte)t.Switches.Value);
                    }
                }
                else if (positionCount <= 65536)
                {
                    foreach (var t in positionIndexTrianglesAllSwitchesOff)
                    {
                        writer.Write((ushort)t.I1);
                        writer.Write((ushort)t.I2);
                        writer.Write((ushort)t.I3);
                        t.Normals.Write(writer);
                    }
                    foreach (var t in positionIndexTrianglesOtherSwitches)
                    {
                        writer.Write((ushort)t.I1);
                        writer.Write((ushort)t.I2);
                        writer.Write((ushort)t.I3);
                        t.Normals.Write(writer);
                        writer.Write((byte)t.Switches.Value);
                    }
                }
                else
                {
                    foreach (var t in positionIndexTrianglesAllSwitchesOff)
                    {
                        writer.Write((int)t.I1);
                        writer.Write((int)t.I2);
                        writer.Write((int)t.I3);
                        t.Normals.Write(writer);
                    }
                    foreach (var t in positionIndexTrianglesOtherSwitches)
                    {
                        writer.Write((int)t.I1);
                        writer.Write((int)t.I2);
                        writer.Write((int)t.I3);
                        t.Normals.Write(writer);
                        writer.Write((byte)t.Switches.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Produces full-precision triangles lazily, one per stored triangle, skipping occluded
        /// ones unless they are requested. With includeEdges the edge flags are passed through.
        /// Without it they are forced to false, while the occluded and multiple flags are kept.
        /// </summary>
        public IEnumerable<RealNumVertexMaterialTriangle> RealNumVertexMaterialTriangles(NatNumVector3Array positions, bool inverseWindingOrder, 
            Material material, bool includeEdges, bool includeOccludedTriangles)
        {
            // The two branches differ only in what they pass for the edge flags, so a change to
            // the vertex order must be made in both.
            if (includeEdges)
            {
                int nrOfPositionIndexTriangles = _positionIndexTriangles.Count;
                for (int positionIndexTriangleIndex = 0; positionIndexTriangleIndex < nrOfPositionIndexTriangles; positionIndexTriangleIndex++)
                {
                    var positionIndexTriangle = _positionIndexTriangles[positionIndexTriangleIndex];
                    if (!includeOccludedTriangles && positionIndexTriangle.Switches.TriOccluded)
                        continue;
                    // In the normal order the packed switch value is forwarded as a whole. The
                    // inverse order swaps corners 2 and 3, so the new 1-2 edge is the old 3-1, the
                    // 2-3 edge stays 2-3, and the new 3-1 edge is the old 1-2.
                    if (!inverseWindingOrder)
                        yield return RealNumVertexMaterialTriangle.Create(material,
                            positions.ToVector3(positionIndexTriangle.I1), positions.ToVector3(positionIndexTriangle.I2), positions.ToVector3(positionIndexTriangle.I3),
                            positionIndexTriangle.Normals.N1, positionIndexTriangle.Normals.N2, positionIndexTriangle.Normals.N3,
                            positionIndexTriangle.Switches.Value);
                    else
                        yield return RealNumVertexMaterialTriangle.Create(material,
                            positions.ToVector3(positionIndexTriangle.I1), positions.ToVector3(positionIndexTriangle.I3), positions.ToVector3(positionIndexTriangle.I2),
                            positionIndexTriangle.Normals.N1, positionIndexTriangle.Normals.N3, positionIndexTriangle.Normals.N2,
                            positionIndexTriangle.Switches.Edge31, positionIndexTriangle.Switches.Edge23, positionIndexTriangle.Switches.Edge12,
                            positionIndexTriangle.Switches.TriOccluded, positionIndexTriangle.Switches.Multiple);
                }
            }
            else
            {

                // Same traversal as above, but every triangle reports no edges.
                int nrOfPositionIndexTriangles = _positionIndexTriangles.Count;
                for (int positionIndexTriangleIndex = 0; positionIndexTriangleIndex < nrOfPositionIndexTriangles; positionIndexTriangleIndex++)
                {
                    var positionIndexTriangle = _positionIndexTriangles[positionIndexTriangleIndex];
                    if (!includeOccludedTriangles && positionIndexTriangle.Switches.TriOccluded)
                        continue;
                    // The winding inversion here swaps only the vertices and normals, because no
                    // edge flags remain to remap.
                    if (!inverseWindingOrder)
                        yield return RealNumVertexMaterialTriangle.Create(material,
                            positions.ToVector3(positionIndexTriangle.I1), positions.ToVector3(positionIndexTriangle.I2), positions.ToVector3(positionIndexTriangle.I3),
                            positionIndexTriangle.Normals.N1, positionIndexTriangle.Normals.N2, positionIndexTriangle.Normals.N3,
                            false, false, false, positionIndexTriangle.Switches.TriOccluded, positionIndexTriangle.Switches.Multiple);
                    else
                        yield return RealNumVertexMaterialTriangle.Create(material,
                            positions.ToVector3(positionIndexTriangle.I1), positions.ToVector3(positionIndexTriangle.I3), positions.ToVector3(positionIndexTriangle.I2),
                            positionIndexTriangle.Normals.N1, positionIndexTriangle.Normals.N3, positionIndexTriangle.Normals.N2,
                            false, false, false, positionIndexTriangle.Switches.TriOccluded, positionIndexTriangle.Switches.Multiple);
                }
            }
        }

        /// <summary>
        /// Yields three position and normal pairs per non-occluded triangle, in render order.
        /// Without inversion, each position goes through ToInverseVector3 and each normal is
        /// inverted in stored order. With inversion, the plain positions and normals are used and
        /// corners 2 and 3 are swapped.
        /// </summary>
        public IEnumerable<(Vector3, Vector2<byte>)> EnumerateVisibleSurfaceVertices(NatNumVector3Array positions, bool inverseWindingOrder)
        {
            if (!inverseWindingOrder)
            {
                // The filter is applied lazily, so the positions and triangles are read while the
                // caller enumerates.
                foreach (var positionIndexTriangle in _positionIndexTriangles.Where(t => !t.Switches.TriOccluded))
                {
                    yield return (positions.ToInverseVector3(positionIndexTriangle.I1), NormalUtils.Invert(positionIndexTriangle.Normals.N1));
                    yield return (positions.ToInverseVector3(positionIndexTriangle.I2), NormalUtils.Invert(positionIndexTriangle.Normals.N2));
                    yield return (positions.ToInverseVector3(positionIndexTriangle.I3), NormalUtils.Invert(positionIndexTriangle.Normals.N3));
                }
            }
            else
            {
                // The order 1, 3, 2 reverses the winding, and the normals follow their own
                // vertices.
                foreach (var positionIndexTriangle in _positionIndexTriangles.Where(t => !t.Switches.TriOccluded))
                {
                    yield return (positions.ToVector3(positionIndexTriangle.I1), positionIndexTriangle.Normals.N1);
                    yield return (positions.ToVector3(positionIndexTriangle.I3), positionIndexTriangle.Normals.N3);
                    yield return (positions.ToVector3(positionIndexTriangle.I2), positionIndexTriangle.Normals.N2);
                }
            }
        }

        // Code sharing with EnumerateVisibleSurfaceVertices is avoided since struct allocations has a cost
        public async Task AppendVisibleSurfaceVertices(NatNumVector3Array positions, bool inverseWindingOrder, PureValueArray<UnityVertexData> array)
        {
            // Counts only the visible triangles, so the yield happens after every 25 triangles
            // that were appended, not every 25 stored triangles.
            int count = 0;
            if (!inverseWindingOrder)
            {
                foreach (var positionIndexTriangle in _positionIndexTriangles.Where(t => !t.Switches.TriOccluded))
                {
                    array.Add(new UnityVertexData(positions.ToInverseVector3(positionIndexTriangle.I1), NormalUtils.Invert(positionIndexTriangle.Normals.N1), 0));
                    array.Add(new UnityVertexData(positions.ToInverseVector3(positionIndexTriangle.I2), NormalUtils.Invert(positionIndexTriangle.Normals.N2), 1));
                    array.Add(new UnityVertexData(positions.ToInverseVector3(positionIndexTriangle.I3), NormalUtils.Invert(positionIndexTriangle.Normals.N3), 2));

                    // Yields while the caller's array is only partly filled, so the array should
                    // not be used until the returned task completes.
                    if (++count % 25 == 0)
                        await TaskYielder.Yield(false);
                }
            }
            else
            {
                foreach (var positionIndexTriangle in _positionIndexTriangles.Where(t => !t.Switches.TriOccluded))
                {
                    // The third UnityVertexData argument numbers the corner in emitted order, 0 to
                    // 2, after the swap, not the stored corner.
                    array.Add(new UnityVertexData(positions.ToVector3(positionIndexTriangle.I1), positionIndexTriangle.Normals.N1, 0));
                    array.Add(new UnityVertexData(positions.ToVector3(positionIndexTriangle.I3), positionIndexTriangle.Normals.N3, 1));
                    array.Add(new UnityVertexData(positions.ToVector3(positionIndexTriangle.I2), positionIndexTriangle.Normals.N2, 2));

                    if (++count % 25 == 0)
                        await TaskYielder.Yield(false);
                }
            }
        }

        /// <summary>
        /// Lists every flagged edge of each triangle as an index pair with the smaller index first.
        /// For example, I1=7 and I2=3 give (3,7). An edge shared by two triangles is emitted once
        /// per triangle, and nothing removes the duplicates.
        /// </summary>
        internal IEnumerable<EdgeIndices> EdgeIndices(bool includeOccludedTriangleEdges)
        {
            for (int positionIndexTriangleIndex = 0; positionIndexTriangleIndex < _positionIndexTriangles.Count; positionIndexTriangleIndex++)
            {
                IndexTriangle<int> positionIndexTriangle = _positionIndexTriangles[positionIndexTriangleIndex];
                if (!includeOccludedTriangleEdges && positionIndexTriangle.Switches.TriOccluded)
                    continue;
                // The strict comparisons skip an edge whose two indices are equal, so a degenerate
                // edge produces nothing.
                if (positionIndexTriangle.Switches.Edge12)
                {
                    if (positionIndexTriangle.I1 < positionIndexTriangle.I2)
                        yield return new EdgeIndices(positionIndexTriangle.I1, positionIndexTriangle.I2);
                    else if (positionIndexTriangle.I1 > positionIndexTriangle.I2)
                        yield return new EdgeIndices(positionIndexTriangle.I2, positionIndexTriangle.I1);
                }
                if (positionIndexTriangle.Switches.Edge23)
                {
                    if (positionIndexTriangle.I2 < positionIndexTriangle.I3)
                        yield return new EdgeIndices(positionIndexTriangle.I2, positionIndexTriangle.I3);
                    else if (positionIndexTriangle.I2 > positionIndexTriangle.I3)
                        yield return new EdgeIndices(positionIndexTriangle.I3, positionIndexTriangle.I2);
                }
                if (positionIndexTriangle.Switches.Edge31)
                {
                    if (positionIndexTriangle.I1 < positionIndexTriangle.I3)
                        yield return new EdgeIndices(positionIndexTriangle.I1, positionIndexTriangle.I3);
                    else if (positionIndexTriangle.I1 > positionIndexTriangle.I3)
                        yield return new EdgeIndices(positionIndexTriangle.I3, positionIndexTriangle.I1);
                }
            }
        }

        /// <summary>
        /// Mirrors EdgeIndices, but resolves each pair to coordinates and appends it to the
        /// caller's array instead of yielding it. The array keeps the same lower-index-first order,
        /// so matching edges from two triangles have identical endpoints.
        /// </summary>
        public void AppendRealNumVertexEdges(NatNumVector3Array positions, bool includeOccludedTriangleEdges, PureValueArray<RealNumVertexEdge> array)
        {
            for (int positionIndexTriangleIndex = 0; positionIndexTriangleIndex < _positionIndexTriangles.Count; positionIndexTriangleIndex++)
            {
                IndexTriangle<int> positionIndexTriangle = _positionIndexTriangles[positionIndexTriangleIndex];
                if (!includeOccludedTriangleEdges && positionIndexTriangle.Switches.TriOccluded)
                    continue;
                // The endpoints are ordered by index, not by coordinate, and equal indices add no
                // edge.
                if (positionIndexTriangle.Switches.Edge12)
                {
                    if (positionIndexTriangle.I1 < positionIndexTriangle.I2)
                        array.Add(new RealNumVertexEdge(positions.ToVector3(positionIndexTriangle.I1), positions.ToVector3(positionIndexTriangle.I2)));
                    else if (positionIndexTriangle.I1 > positionIndexTriangle.I2)
                        array.Add(new RealNumVertexEdge(positions.ToVector3(positionIndexTriangle.I2), positions.ToVector3(positionIndexTriangle.I1)));
                }
                if (positionIndexTriangle.Switches.Edge23)
                {
                    if (positionIndexTriangle.I2 < positionIndexTriangle.I3)
                        array.Add(new RealNumVertexEdge(positions.ToVector3(positionIndexTriangle.I2), positions.ToVector3(positionIndexTriangle.I3)));
                    else if (positionIndexTriangle.I2 > positionIndexTriangle.I3)
                        array.Add(new RealNumVertexEdge(positions.ToVector3(positionIndexTriangle.I3), positions.ToVector3(positionIndexTriangle.I2)));
                }
                if (positionIndexTriangle.Switches.Edge31)
                {
                    if (positionIndexTriangle.I1 < positionIndexTriangle.I3)
                        array.Add(new RealNumVertexEdge(positions.ToVector3(positionIndexTriangle.I1), positions.ToVector3(positionIndexTriangle.I3)));
                    else if (positionIndexTriangle.I1 > positionIndexTriangle.I3)
                        array.Add(new RealNumVertexEdge(positions.ToVector3(positionIndexTriangle.I3), positions.ToVector3(positionIndexTriangle.I1)));
                }
            }
        }

        /// <summary>
        /// Rebuilds the mesh through TriangleMerging.Merge and then Create, against a new position
        /// list and map that the caller supplies and that Create extends. It can return null when
        /// Create finds nothing left, and the original mesh is not changed.
        /// </summary>
        public static TriangleMesh TryLosslessCompression(TriangleMesh origMesh, NatNumVector3Array origPositions,
            List<Vector3<uint>> newPositions, Dictionary<Vector3<uint>, int> map)
        {
            // Each triangle is turned back into absolute uint coordinates so that merging works on
            // geometry and does not depend on the old index numbering.
            var data = TriangleMerging.Merge(origMesh._positionIndexTriangles
                    .Select(t => { 
                        Vector3<uint> p1 = origPositions.ToVector3Uint(t.I1), 
                        p2 = origPositions.ToVector3Uint(t.I2), 
                        p3 = origPositions.ToVector3Uint(t.I3); 
                        return new PositionTriangle(p1, p2, p3, t.Normals, t.Switches); })
                    .Select(t => new TriangleMerging.MergeTriangle(t)), true, false).Select(t => t.Data);

            // Create deduplicates and canonicalizes the merged output exactly as it does for fresh
            // input.
            return Create(newPositions, map, data);
        }

        /// <summary>
        /// True only when every triangle lies inside the query. An empty mesh has zero buckets and
        /// so returns true.
        /// </summary>
        public bool IsInsideSelectionQuery(SelectionQuery query, NatNumVector3Array positions)
        {
            // Tests the triangle range [startIdx, endIdx) and stops at the first triangle that is
            // not inside.
            bool trianglesInside(int startIdx, int endIdx) 
            {
                foreach (var trianglePoints in Triangles(positions, startIdx, endIdx))
                {
                    if(!query.IsTriangleInside(trianglePoints.P1, trianglePoints.P2, trianglePoints.P3))
                        return false;
                }
                return true;
            }
            int nrBuckets = NumBuckets;
            // With at most 1000 triangles, the box test would not save work, so the triangles are
            // tested directly and no bounds are cached.
            if (nrBuckets <= 1)
                return trianglesInside(0, TriangleCount);
            for (int bucketIndex = 0; bucketIndex < nrBuckets; bucketIndex++)
            {
                Bucket bucket = GetBucket(bucketIndex, positions);

                // A bucket wholly outside settles the answer as false. A bucket that might
                // intersect is checked triangle by triangle. Any other classification lets the
                // bucket pass without per-triangle tests.
                var classification = query.ClassifyBounds(bucket.Bounds);
                if (classification == BoundsClassification.BoundsOutside)
                    return false;
                if (classification == BoundsClassification.BoundsMightIntersect && 
                    !trianglesInside(bucket.TriangleStartIndex, bucket.TriangleEndIndex))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Mirror of the inside test: true only when every triangle lies outside the query. A
        /// bucket classified as wholly inside settles the answer as false.
        /// </summary>
        public bool IsOutsideSelectionQuery(SelectionQuery query, NatNumVector3Array positions)
        {
            bool trianglesOutside(int startIdx, int endIdx)
            {
                foreach (var trianglePoints in Triangles(positions, startIdx, endIdx))
                {
                    if (!query.IsTriangleOutside(trianglePoints.P1, trianglePoints.P2, trianglePoints.P3))
                        return false;
                }
                return true;
            }
            // The same small-mesh shortcut as the inside test, so an empty mesh also counts as
            // outside.
            int nrBuckets = NumBuckets;
            if (nrBuckets <= 1)
                return trianglesOutside(0, TriangleCount);
            for (int bucketIndex = 0; bucketIndex < nrBuckets; bucketIndex++)
            {
                Bucket bucket = GetBucket(bucketIndex, positions);

                var classification = query.ClassifyBounds(bucket.Bounds);
                if (classification == BoundsClassification.BoundsInside)
                    return false;
                if (classification == BoundsClassification.BoundsMightIntersect && 
                    !trianglesOutside(bucket.TriangleStartIndex, bucket.TriangleEndIndex))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Yields the double-precision corners of the triangles in [startIndex, endIndex). The
        /// range is not checked here, so an out-of-range end fails only when enumeration reaches
        /// it.
        /// </summary>
        public IEnumerable<(Vector3Double P1, Vector3Double P2, Vector3Double P3)> Triangles(
            NatNumVector3Array positions, int startIndex, int endIndex)
        {
            // Branches on the concrete list so each element is read in its own index type.
            if (IndexTriangles.IntList != null)
            {
                for (int i = startIndex; i < endIndex; i++)
                {
                    IndexTriangle<int> indexTriangle = IndexTriangles.IntList[i];
                    Vector3Double p1 = positions.ToVector3Double(indexTriangle.I1), p2 = positions.ToVector3Double(indexTriangle.I2), 
                        p3 = positions.ToVector3Double(indexTriangle.I3);
                    yield return (p1, p2, p3);
                }
            }
            else if (IndexTriangles.UshortList != null)
            {
                for (int i = startIndex; i < endIndex; i++)
                {
                    IndexTriangle<ushort> indexTriangle = IndexTriangles.UshortList[i];
                    Vector3Double p1 = positions.ToVector3Double(indexTriangle.I1), p2 = positions.ToVector3Double(indexTriangle.I2),
                        p3 = positions.ToVector3Double(indexTriangle.I3);
                    yield return (p1, p2, p3);
                }
            }
            else
            {
                for (int i = startIndex; i < endIndex; i++)
                {
                    IndexTriangle<byte> indexTriangle = IndexTriangles.ByteList[i];
                    Vector3Double p1 = positions.ToVector3Double(indexTriangle.I1), p2 = positions.ToVector3Double(indexTriangle.I2),
                        p3 = positions.ToVector3Double(indexTriangle.I3);
                    yield return (p1, p2, p3);
                }
            }
        }

        /// <summary>
        /// Returns the index range and the box for one bucket. For example, with 2500 triangles,
        /// bucket 2 covers 2000 to 2500. The box is computed on the first request and cached, and
        /// later calls reuse it whatever positions they pass.
        /// </summary>
        public Bucket GetBucket(int bucketIndex, NatNumVector3Array positions)
        {
            // An index at or beyond the last bucket is rejected. A negative index instead fails at
            // the list access further down.
            int startIdx = bucketIndex * _numTrianglesPerBucket;
            if (startIdx >= IndexTriangles.Count)
                throw new ArgumentException();

            // The cache is created on first use, so meshes that never run a bucketed query
            // allocate nothing.
            if (_bucketBounds == null)
                _bucketBounds = new List<(Vector3 Min, Vector3 Max)>();

            // The names are swapped on purpose: each placeholder entry is stored as (Min = largest
            // float, Max = most negative float), an inverted box that marks it as not yet
            // computed.
            Vector3 minValue = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            Vector3 maxValue = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);

            // Fills every missing slot up to bucketIndex with the placeholder, so buckets can be
            // requested in any order and the list index stays equal to the bucket index.
            for (int i = _bucketBounds.Count; i <= bucketIndex; i++)
            {
                _bucketBounds.Add((maxValue, minValue));
            }

            // The last bucket may hold fewer than 1000 triangles, so its end is clipped to the
            // count.
            int triangleEndIndex = Math.Min(startIdx + _numTrianglesPerBucket, IndexTriangles.Count);
            var bounds = _bucketBounds[bucketIndex];
            minValue = bounds.Min;
            maxValue = bounds.Max;

            // An inverted X range is the not-yet-computed marker. Growing from the placeholder
            // also works as a starting point, because the first point sets every component.
            if (minValue.X > maxValue.X)
            {
                for (int i = startIdx; i < triangleEndIndex; i++)
                {
                    IndexTriangle<int> indexTriangle = IndexTriangles[i];
                    Vector3 p = positions.ToVector3(indexTriangle.I1);
                    includePoint(in p);

                    p = positions.ToVector3(indexTriangle.I2);
                    includePoint(in p);

                    p = positions.ToVector3(indexTriangle.I3);
                    includePoint(in p);
                }

                // The computed box is stored, and the last value assigned wins if two buckets
                // happen to be computed at the same time.
                _bucketBounds[bucketIndex] = (minValue, maxValue);
            }
            return new Bucket() { Bounds = new Vector3Bounds(minValue, maxValue), TriangleStartIndex = startIdx, 
                TriangleEndIndex = triangleEndIndex};

            // Updates the enclosing minValue and maxValue in place. A local function is used
            // because it can write to those captured locals directly.
            void includePoint(in Vector3 p)
            {
                if (minValue.X > p.X)
                    minValue.X = p.X;
                if (minValue.Y > p.Y)
                    minValue.Y = p.Y;
                if (minValue.Z > p.Z)
                    minValue.Z = p.Z;
                if (maxValue.X < p.X)
                    maxValue.X = p.X;
                if (maxValue.Y < p.Y)
                    maxValue.Y = p.Y;
                if (maxValue.Z < p.Z)
                    maxValue.Z = p.Z;
            }
        }
    }
}
