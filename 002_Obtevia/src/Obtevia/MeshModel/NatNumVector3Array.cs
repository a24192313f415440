/*
 * Holds a list of non-negative integer 3-vectors, together with their min and max extents, in the
 * narrowest element type (byte, ushort or uint) that fits the largest coordinate. Type selects
 * which of the three field groups is in use, and every accessor switches on Type to read from that
 * group's list. Create takes or measures the extents, picks the width and narrows the data. Read
 * and BinaryWrite share one stream layout: an int tag, then min, max, an int count and the
 * elements. The other members widen one element or the whole list back to float, double or uint
 * forms, or halve vertex coordinates for indexed triangles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using Obtevia.SystemNumericsExtensions;

namespace Obtevia.MeshModel;

class NatNumVector3Array
{
    /// <summary>
    /// Values 0, 1 and 2 are also the int tag that BinaryWrite writes and Read decodes, so
    /// renumbering them breaks streams already written.
    /// </summary>
    public enum NatNumType : byte
    {
        Byte = 0,
        UShort = 1,
        Uint = 2
    }

    /// <summary>
    /// Decides which field group is live; the default branch of every switch below treats any value
    /// other than Byte or UShort as Uint.
    /// </summary>
    public NatNumType Type;
    /// <summary>
    /// The Byte* group is populated only when Type is Byte; the Ushort* and Uint* groups below
    /// follow the same rule and otherwise stay unset.
    /// </summary>
    protected IList<Vector3<byte>> ByteArray;
    protected Vector3<byte> ByteMin;
    protected Vector3<byte> ByteMax;

    protected IList<Vector3<ushort>> UshortArray;
    protected Vector3<ushort> UshortMin;
    protected Vector3<ushort> UshortMax;

    protected IList<Vector3<uint>> UintArray;
    protected Vector3<uint> UintMin;
    protected Vector3<uint> UintMax;

    /// <summary>
    /// Reports the length of whichever list Type selects.
    /// </summary>
    public int Count
    {
        get
        {
            switch (Type)
            {
                case NatNumType.Byte: return ByteArray.Count;
                case NatNumType.UShort: return UshortArray.Count;
                default: return UintArray.Count;
            }
        }
    }

    /// <summary>
    /// Stores the list reference as given, without copying, so later changes to the caller's list
    /// show through; min and max are not checked against the data.
    /// </summary>
    public NatNumVector3Array(in IList<Vector3<byte>> array, Vector3<byte> min, Vector3<byte> max)
    {
        Type = NatNumType.Byte;
        ByteArray = array;
        ByteMin = min;
        ByteMax = max;
    }

    public NatNumVector3Array(in IList<Vector3<ushort>> array, Vector3<ushort> min, Vector3<ushort> max)
    {
        Type = NatNumType.UShort;
        UshortArray = array;
        UshortMin = min;
        UshortMax = max;
    }

    public NatNumVector3Array(in IList<Vector3<uint>> array, Vector3<uint> min, Vector3<uint> max)
    {
        Type = NatNumType.Uint;
        UintArray = array;
        UintMin = min;
        UintMax = max;
    }

    /// <summary>
    /// Reads the layout that BinaryWrite produces and allocates fresh arrays for the elements. The
    /// int tag is narrowed to byte before it picks a branch, and an unrecognised tag returns null
    /// rather than throwing, so callers must check the result.
    /// </summary>
    public static NatNumVector3Array Read(in BinaryReader reader)
    {
        var type = (NatNumType)(byte)reader.ReadInt32();
        switch (type)
        {
            case NatNumType.Byte:
                var byteMin = Vector3<byte>.ReadVector3Byte(reader);
                var byteMax = Vector3<byte>.ReadVector3Byte(reader);
                var countB = reader.ReadInt32();
                var byteArr = new Vector3<byte>[countB];
                for (int i = 0; i < countB; i++)
                {
                    byteArr[i] = Vector3<byte>.ReadVector3Byte(reader);
                }
                var loadedByteArr = (IList<Vector3<byte>>)byteArr;

                return new NatNumVector3Array(in loadedByteArr, byteMin, byteMax);
            case NatNumType.UShort:
                var ushortMin = Vector3<ushort>.ReadVector3Ushort(reader);
                var ushortMax = Vector3<ushort>.ReadVector3Ushort(reader);
                var countU = reader.ReadInt32();
                var ushortArr = new Vector3<ushort>[countU];
                for (int i = 0; i < countU; i++)
                {
                    ushortArr[i] = Vector3<ushort>.ReadVector3Ushort(reader);
                }

                var loadedUshortArr = (IList<Vector3<ushort>>)ushortArr;
                return new NatNumVector3Array(loadedUshortArr, ushortMin, ushortMax);
            case NatNumType.Uint:
                var uintMin = Vector3<uint>.ReadVector3Uint(reader);
                var uintMax = Vector3<uint>.ReadVector3Uint(reader);
                var countI = reader.ReadInt32();
                var intArr = new Vector3<uint>[countI];
                for (int i = 0; i < countI; i++)
                {
                    intArr[i] = Vector3<uint>.ReadVector3Uint(reader);
                }

                var loadedArr = (IList<Vector3<uint>>)intArr;
                return new NatNumVector3Array(loadedArr, uintMin, uintMax);
            default:
                return null;
        }
    }

    /// <summary>
    /// Tracks min and max independently per axis, so the extents need not be elements of the list:
    /// {(3,9,1),(5,2,1)} gives min (3,2,1) and max (5,9,1). An empty list leaves the seeds in
    /// place, giving min of uint.MaxValue on every axis and max (0,0,0), so min exceeds max.
    /// </summary>
    public static void GetExtents(in IList<Vector3<uint>> uintArray, out Vector3<uint> extMin,
        out Vector3<uint> extMax)
    {
        uint xMin = uint.MaxValue;
        uint yMin = uint.MaxValue;
        uint zMin = uint.MaxValue;
        uint xMax = uint.MinValue;
        uint yMax = uint.MinValue;
        uint zMax = uint.MinValue;

        foreach (var v in uintArray)
        {
            if (v.X < xMin)
            {
                xMin = v.X;
            }
            if (v.Y < yMin)
            {
                yMin = v.Y;
            }
            if (v.Z < zMin)
            {
                zMin = v.Z;
            }
            if (v.X > xMax)
            {
                xMax = v.X;
            }
            if (v.Y > yMax)
            {
                yMax = v.Y;
            }
            if (v.Z > zMax)
            {
                zMax = v.Z;
            }
        }

        extMin = new Vector3<uint>(xMin, yMin, zMin);
        extMax = new Vector3<uint>(xMax, yMax, zMax);
    }

    /// <summary>
    /// Scans the data once for extents and then hands off to the overload that narrows it.
    /// </summary>
    public static NatNumVector3Array Create(in IList<Vector3<uint>> uintArray)
    {
        GetExtents(uintArray, out var extMin, out var extMax);
        return Create(uintArray, extMin, extMax);
    }

    /// <summary>
    /// Picks the width from the largest component of extMax alone. For extMax (10,300,4), 300
    /// exceeds 255 but fits in 65535, so ushort storage is chosen. extMax must bound every
    /// coordinate in uintArray, because a larger coordinate would not fit the narrowed type.
    /// </summary>
    public static NatNumVector3Array Create(in IList<Vector3<uint>> uintArray, in Vector3<uint> extMin, in Vector3<uint> extMax)
    {
        uint max = Math.Max(extMax.X, Math.Max(extMax.Y, extMax.Z));
        if (max <= byte.MaxValue)
        {
            // For non-empty data each min component is at most the matching max, so it fits as
            // well. With empty input the uint.MaxValue seeds from GetExtents become byte 255 here,
            // giving min (255,255,255) above max (0,0,0).
            var min = new Vector3<byte>((byte) extMin.X, (byte)extMin.Y, (byte)extMin.Z);
            var max2 = new Vector3<byte>((byte) extMax.X, (byte)extMax.Y, (byte)extMax.Z);
            var loadedArr = ToVectorByteArray(uintArray);
            return new NatNumVector3Array(loadedArr, min, max2);
        }

        if (max <= ushort.MaxValue)
        {
            var min = new Vector3<ushort>((ushort) extMin.X, (ushort)extMin.Y, (ushort)extMin.Z);
            var max2 = new Vector3<ushort>((ushort)extMax.X, (ushort)extMax.Y, (ushort)extMax.Z);
            var loadedArr = ToVectorUshortArray(uintArray);
            return new NatNumVector3Array(loadedArr, min, max2);
        }

        // Keeps the caller's list reference, whereas the two narrowed branches above build new
        // arrays.
        return new NatNumVector3Array(uintArray, extMin, extMax);
    }

    /// <summary>
    /// Narrows each component with a plain cast and builds a new array; the values fit only when
    /// the extMax passed to Create bounds them.
    /// </summary>
    private static IList<Vector3<byte>> ToVectorByteArray(in IList<Vector3<uint>> uintArray)
    {
        return uintArray.Select(v =>
        {
            var x = (byte)v.X;
            var y = (byte)v.Y;
            var z = (byte)v.Z;
            return new Vector3<byte>(x, y, z);
        }).ToArray();
    }
    private static IList<Vector3<ushort>> ToVectorUshortArray(in IList<Vector3<uint>> uintArray)
    {
        return uintArray.Select(v =>
        {
            var x = (ushort)v.X;
            var y = (ushort)v.Y;
            var z = (ushort)v.Z;
            return new Vector3<ushort>(x, y, z);
        }).ToArray();
    }

    /// <summary>
    /// Widens the element at index to floats; uint coordinates above 2^24 may not be exactly
    /// representable in float.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector3 ToVector3(in int index)
    {
        switch (Type)
        {
            case NatNumType.Byte:
                var vByte = ByteArray[index];
                return new Vector3(vByte.X, vByte.Y, vByte.Z);
            case NatNumType.UShort:
                var vUshort = UshortArray[index];
                return new Vector3(vUshort.X, vUshort.Y, vUshort.Z);
            default:
                var vUint = UintArray[index];
                return new Vector3(vUint.X, vUint.Y, vUint.Z);
        }
    }

    /// <summary>
    /// Negation happens after C# numeric promotion (byte and ushort to int, uint to long), so uint
    /// 5 becomes -5 instead of wrapping to a large unsigned value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector3 ToInverseVector3(in int index)
    {
        switch (Type)
        {
            case NatNumType.Byte:
                var vByte = ByteArray[index];
                return new Vector3(-vByte.X, -vByte.Y, -vByte.Z);
            case NatNumType.UShort:
                var vUshort = UshortArray[index];
                return new Vector3(-vUshort.X, -vUshort.Y, -vUshort.Z);
            default:
                var vUint = UintArray[index];
                return new Vector3(-vUint.X, -vUint.Y, -vUint.Z);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector3Double ToVector3Double(in int index)
    {
        switch (Type)
        {
            case NatNumType.Byte:
                var vByte = ByteArray[index];
                return new Vector3Double(vByte.X, vByte.Y, vByte.Z);
            case NatNumType.UShort:
                var vUshort = UshortArray[index];
                return new Vector3Double(vUshort.X, vUshort.Y, vUshort.Z);
            default:
                var vUint = UintArray[index];
                return new Vector3Double(vUint.X, vUint.Y, vUint.Z);
        }
    }
    /// <summary>
    /// Byte and ushort elements are widened component by component, while the uint case returns the
    /// stored element itself.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector3<uint> ToVector3Uint(in int index)
    {
        switch (Type)
        {
            case NatNumType.Byte:
                var vByte = ByteArray[index];
                uint x = vByte.X;
                uint y = vByte.Y;
                uint z = vByte.Z;
                return new Vector3<uint>(x, y,z);
            case NatNumType.UShort:
                var vUshort = UshortArray[index];
                x = vUshort.X;
                y = vUshort.Y;
                z = vUshort.Z;
                return new Vector3<uint>(x, y,z);
            default:
                return UintArray[index];
        }
    }

    /// <summary>
    /// Builds a new List with its capacity preset to the element count and constructs fresh uint
    /// vectors in every branch, including the uint one, so the result does not share its list with
    /// this instance.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public List<Vector3<uint>> ToVector3List()
    {
        switch (Type)
        {
            case NatNumType.Byte:
                var byteList = new List<Vector3<uint>>(ByteArray.Count);
                for (int i = 0; i < ByteArray.Count; i++)
                {
                    byteList.Add(new(ByteArray[i].X, ByteArray[i].Y, ByteArray[i].Z));
                }

                return byteList;
            case NatNumType.UShort:
                var ushortList = new List<Vector3<uint>>(UshortArray.Count);
                for (int i = 0; i < UshortArray.Count; i++)
                {
                    ushortList.Add(new(UshortArray[i].X, UshortArray[i].Y, UshortArray[i].Z));
                }

                return ushortList;
            default:
                var uintList = new List<Vector3<uint>>(UintArray.Count);
                for (int i = 0; i < UintArray.Count; i++)
                {
                    uintList.Add(new(UintArray[i].X, UintArray[i].Y, UintArray[i].Z));
                }

                return uintList;
        }
    }

    /// <summary>
    /// Returns the extents stored at construction rather than recomputing them from the data; after
    /// Read they are whatever the stream held.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector3Double MinAsVector3Double()
    {
        switch (Type)
        {
            case NatNumType.Byte:
                return new Vector3Double(ByteMin.X, ByteMin.Y, ByteMin.Z);
            case NatNumType.UShort:
                return new Vector3Double(UshortMin.X, UshortMin.Y, UshortMin.Z);
            default:
                return new Vector3Double(UintMin.X, UintMin.Y, UintMin.Z);
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector3Double MaxAsVector3Double()
    {
        switch (Type)
        {
            case NatNumType.Byte:
                return new Vector3Double(ByteMax.X, ByteMax.Y, ByteMax.Z);
            case NatNumType.UShort:
                return new Vector3Double(UshortMax.X, UshortMax.Y, UshortMax.Z);
            default:
                return new Vector3Double(UintMax.X, UintMax.Y, UintMax.Z);
        }
    }

    /// <summary>
    /// For each source triangle, looks up vertex indices I1, I2 and I3 in the active list and
    /// halves every coordinate with a right shift (floor division by two). It then builds a
    /// PositionTriangle that carries the source's Normals and Switches. Only triangles whose
    /// Filtered has a value are appended, and target is added to, never cleared. Indices must be
    /// below Count. Example: vertex (7,4,1) becomes (3,2,0), and coordinates 6 and 7 both land on
    /// 3.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ShiftOneAndFilter(IndexTriangleList source, List<PositionTriangle> target)
    {
        switch (Type)
        {
            case NatNumType.Byte:
                for (int i = 0; i < source.Count; i++)
                {
                    var t = source[i];
                    var v1 = ByteArray[t.I1];
                    var v2 = ByteArray[t.I2];
                    var v3 = ByteArray[t.I3];
                    // Byte components are widened to uint before the shift, so all three branches
                    // produce uint positions.
                    var p1 = new Vector3<uint>((uint)v1.X >> 1, (uint)v1.Y >> 1, (uint)v1.Z >> 1);
                    var p2 = new Vector3<uint>((uint)v2.X >> 1, (uint)v2.Y >> 1, (uint)v2.Z >> 1);
                    var p3 = new Vector3<uint>((uint)v3.X >> 1, (uint)v3.Y >> 1, (uint)v3.Z >> 1);
                    var triangle = new PositionTriangle(p1, p2, p3, t.Normals, t.Switches);
                    var filtered = triangle.Filtered;
                    if (filtered.HasValue)
                    {
                        target.Add(filtered.Value);
                    }
                }

                break;
            case NatNumType.UShort:
                for (int i = 0; i < source.Count; i++)
                {
                    var t = source[i];
                    var v1 = UshortArray[t.I1];
                    var v2 = UshortArray[t.I2];
                    var v3 = UshortArray[t.I3];
                    var p1 = new Vector3<uint>((uint)v1.X >> 1, (uint)v1.Y >> 1, (uint)v1.Z >> 1);
                    var p2 = new Vector3<uint>((uint)v2.X >> 1, (uint)v2.Y >> 1, (uint)v2.Z >> 1);
                    var p3 = new Vector3<uint>((uint)v3.X >> 1, (uint)v3.Y >> 1, (uint)v3.Z >> 1);
                    var triangle = new PositionTriangle(p1, p2, p3, t.Normals, t.Switches);
                    var filtered = triangle.Filtered;
                    if (filtered.HasValue)
                    {
                        target.Add(filtered.Value);
                    }
                }

                break;
            default:
                for (int i = 0; i < source.Count; i++)
                {
                    var t = source[i];
                    var v1 = UintArray[t.I1];
                    var v2 = UintArray[t.I2];
                    var v3 = UintArray[t.I3];
                    var p1 = new Vector3<uint>(v1.X >> 1, v1.Y >> 1, v1.Z >> 1);
                    var p2 = new Vector3<uint>(v2.X >> 1, v2.Y >> 1, v2.Z >> 1);
                    var p3 = new Vector3<uint>(v3.X >> 1, v3.Y >> 1, v3.Z >> 1);
                    var triangle = new PositionTriangle(p1, p2, p3, t.Normals, t.Switches);
                    var filtered = triangle.Filtered;
                    if (filtered.HasValue)
                    {
                        target.Add(filtered.Value);
                    }
                }

                break;
        }
    }


    /// <summary>
    /// Writes tag 0, 1 or 2 to match NatNumType, then min, max, the int count and each element, in
    /// the exact order Read consumes them; changing either method alone breaks round-tripping.
    /// </summary>
    public void BinaryWrite(in BinaryWriter writer)
    {
        switch (Type)
        {
            case NatNumType.Byte:
                writer.Write((int)0);
                BinaryWriterExtension.Write(writer, ByteMin);
                BinaryWriterExtension.Write(writer, ByteMax);
                writer.Write(ByteArray.Count);

                foreach (var v in ByteArray)
                {
                    BinaryWriterExtension.Write(writer, v);
                }
                break;

            case NatNumType.UShort:
                writer.Write((int)1);
                BinaryWriterExtension.Write(writer, UshortMin);
                BinaryWriterExtension.Write(writer, UshortMax);
                writer.Write(UshortArray.Count);

                foreach (var v in UshortArray)
                {
                    BinaryWriterExtension.Write(writer, v);
                }
                break;

            default:
                writer.Write((int)2);
                BinaryWriterExtension.Write(writer, UintMin);
                BinaryWriterExtension.Write(writer, UintMax);
                writer.Write(UintArray.Count);

                foreach (var v in UintArray)
                {
                    BinaryWriterExtension.Write(writer, v);
                }
                break;
        }
    }
}
