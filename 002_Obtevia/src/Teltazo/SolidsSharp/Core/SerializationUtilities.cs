/*
 * Extension methods that write geometry value types to a BinaryWriter and read them back from a
 * BinaryReader, plus two helpers that parse vectors from text. Each Write lays its fields down in
 * a fixed order, and its Read counterpart consumes them in exactly that order and width. The two
 * sides of a pair must change together, or every value after it in the stream shifts. Composite
 * types build on the vector and interval writers: an extent is a min and a max, a placement is
 * three vectors, and a UV domain is two periodic intervals.
 */
using System;
using System.IO;
using System.Globalization;

namespace Teltazo.SolidsSharp.Core
{
    using double_opt = System.Nullable<double>;

    public static class SerializationUtilities
    {
        #region Write Functions

        /// <summary>
        /// Read back by ReadExtent2d as min then max, two doubles each.
        /// </summary>
        public static void Write(this BinaryWriter writer, in IwExtent2d extents)
        {
            writer.Write(extents.Min);
            writer.Write(extents.Max);
        }

        /// <summary>
        /// Always written with z, which makes 48 bytes (six 8-byte doubles) to match ReadExtent3d.
        /// </summary>
        public static void Write(this BinaryWriter writer, in IwExtent3d extents)
        {
            writer.Write(extents.Min, 3);
            writer.Write(extents.Max, 3);
        }

        /// <summary>
        /// An absent extent is written as an inverted box: min is a very large positive vector and
        /// max its negation, so min exceeds max on every axis. ReadOptExtent3d turns that back into
        /// null. Both cases take 48 bytes, so the stream layout doesn't depend on whether a value
        /// is present.
        /// </summary>
        public static void Write(this BinaryWriter writer, in IwExtent3d? extents)
        {
            if (extents != null)
            {
                writer.Write(extents.Value.Min, 3);
                writer.Write(extents.Value.Max, 3);
            }
            else
            {
                IwVector3d allIsNeg = new IwVector3d(1.7976931348623158e+307, 1.7976931348623158e+307, 1.7976931348623158e+307);
                writer.Write(allIsNeg);
                writer.Write(-allIsNeg);
            }
        }

        public static void Write(this BinaryWriter writer, in IwVector2d vec)
        {
            writer.Write(vec.x);
            writer.Write(vec.y);
        }

        /// <summary>
        /// With dimension 2 only x and y are written and z is dropped; any value other than 3 is
        /// treated the same way. The reader must pass the same dimension to ReadVector3d, which
        /// then fills z with 0.
        /// </summary>
        public static void Write(this BinaryWriter writer, in IwVector3d vec, int dimension = 3)
        {
            writer.Write(vec.x);
            writer.Write(vec.y);
            if (dimension == 3)
                writer.Write(vec.z);
        }

        /// <summary>
        /// Counterpart of ReadVector3f, which reads three 4-byte singles.
        /// </summary>
        public static void Write(this BinaryWriter writer, in IwVector3f vec)
        {
            writer.Write(vec.x);
            writer.Write(vec.y);
            writer.Write(vec.z);
        }

        /// <summary>
        /// Layout is min, max, period (0 when Period is null), then IsFullPeriod and IsPeriodic as
        /// one byte each, 26 bytes in all. The period slot is always written, so the size never
        /// varies.
        /// </summary>
        public static void Write(this BinaryWriter writer, in IwPeriodicExtent1d periodicInterval)
        {
            writer.Write(periodicInterval.Min);
            writer.Write(periodicInterval.Max);

            double latest = periodicInterval.Period ?? default;
            writer.Write(latest);
            writer.Write(periodicInterval.IsFullPeriod);
            writer.Write(periodicInterval.IsPeriodic);
        }

        /// <summary>
        /// One dimension applies to the origin and both axes, so a 2-D placement takes six doubles
        /// instead of nine. ReadAxis2Placement must be given that same dimension.
        /// </summary>
        public static void Write(this BinaryWriter writer, in IwAxis2Placement placement, int dimension = 3)
        {
            writer.Write(placement.Origin, dimension);
            writer.Write(placement.XAxis, dimension);
            writer.Write(placement.YAxis, dimension);
        }

        public static void Write(this BinaryWriter writer, in IwExtent1d extents)
        {
            writer.Write(extents.Min);
            writer.Write(extents.Max);
        }

        /// <summary>
        /// U interval then V interval, 52 bytes, read back by ReadPeriodicUVDomain in that order.
        /// </summary>
        public static void Write(this BinaryWriter writer, in IwPeriodicUVDomain domain)
        {
            writer.Write(domain.UInterval);
            writer.Write(domain.VInterval);
        }
        #endregion
        #region Read Functions      

        public static IwExtent2d ReadExtent2d(this BinaryReader reader)
        {
            var min = reader.ReadVector2d();
            var max = reader.ReadVector2d();
            return new IwExtent2d(min, max);
        }
        public static IwExtent3d ReadExtent3d(this BinaryReader reader)
        {
            var min = reader.ReadVector3d();
            var max = reader.ReadVector3d();
            return new IwExtent3d(min, max);
        }
        /// <summary>
        /// Any axis with min greater than max yields null. A stored non-null extent that was
        /// already inverted on one axis therefore also reads back as null. Equal min and max is
        /// kept as a degenerate extent.
        /// </summary>
        public static IwExtent3d? ReadOptExtent3d(this BinaryReader reader)
        {
            var min = reader.ReadVector3d();
            var max = reader.ReadVector3d();
            if (min.x > max.x || min.y > max.y || min.z > max.z)
            {
                return null;
            }
            return new IwExtent3d(min, max);
        }

        public static IwVector2d ReadVector2d(this BinaryReader reader)
        {
            return new IwVector2d(reader.ReadDouble(), reader.ReadDouble());
        }

        /// <summary>
        /// Parses text such as "(1.5, -2)" into x 1.5 and y -2. Parentheses anywhere are removed,
        /// the rest is split on commas, and exactly two parts are required, so "(1,2,3)" returns
        /// false. Parsing uses the invariant culture, so a decimal comma is rejected, while
        /// NumberStyles.Float accepts the space after the comma and exponents like 1e3. If the
        /// second part fails, x may already hold its parsed value even though the method returns
        /// false.
        /// </summary>
        public static bool ReadVector2d(string str, out IwVector2d vec)
        {
            vec = new IwVector2d();

            var strVals = str.Replace("(", null).Replace(")", null).Split(',');
            if (strVals.Length != 2)
                return false;

            return
                double.TryParse(strVals[0], NumberStyles.Float, CultureInfo.InvariantCulture, out vec.x) &&
                double.TryParse(strVals[1], NumberStyles.Float, CultureInfo.InvariantCulture, out vec.y);
        }

        public static IwVector3d ReadVector3d(this BinaryReader reader, int dimension = 3)
        {
            double x = reader.ReadDouble();
            double y = reader.ReadDouble();
            // Reads z only for dimension 3. Other values leave z at 0 and consume 16 bytes instead
            // of 24.
            double z = dimension == 3 ? reader.ReadDouble() : 0;
            return new IwVector3d(x, y, z);
        }

        public static IwVector3f ReadVector3f(this BinaryReader reader)
        {
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            float z = reader.ReadSingle();
            return new IwVector3f(x, y, z);
        }

        /// <summary>
        /// Same rules as the 2-D parser but exactly three parts are required, so "1,2" returns
        /// false.
        /// </summary>
        public static bool ReadVector3d(string str, out IwVector3d vec)
        {
            vec = new IwVector3d();

            var strVals = str.Replace("(", null).Replace(")",null).Split(',');
            if (strVals.Length != 3)
                return false;

            return
                double.TryParse(strVals[0], NumberStyles.Float, CultureInfo.InvariantCulture, out vec.x) &&
                double.TryParse(strVals[1], NumberStyles.Float, CultureInfo.InvariantCulture, out vec.y) &&
                double.TryParse(strVals[2], NumberStyles.Float, CultureInfo.InvariantCulture, out vec.z);
        }

        /// <summary>
        /// Reads the 26-byte layout written by the periodic Write. The period is kept only when the
        /// periodic flag is set, so a stored 0 on a non-periodic interval becomes null. The
        /// full-period flag is read so that the next field starts at the right byte, but it is not
        /// passed to the constructor.
        /// </summary>
        public static IwPeriodicExtent1d ReadPeriodicExtent1d(this BinaryReader reader)
        {
            var start = reader.ReadDouble();
            var end = reader.ReadDouble();
            var period = reader.ReadDouble();
            var isFull = reader.ReadBoolean();
            var isPeriodic = reader.ReadBoolean();
            var opt = isPeriodic ? period : (double_opt)null;
            return new IwPeriodicExtent1d(start, end, opt);
        }

        public static IwAxis2Placement ReadAxis2Placement(this BinaryReader reader, int dimension = 3)
        {
            var origin = reader.ReadVector3d(dimension);
            var xAxis = reader.ReadVector3d(dimension);        
            var yAxis = reader.ReadVector3d(dimension);

            return new IwAxis2Placement(origin, xAxis, yAxis);
        }

        public static IwExtent1d ReadExtent1d(this BinaryReader reader)
        {
            var start = reader.ReadDouble();
            var end = reader.ReadDouble();

            return new IwExtent1d(start, end);
        }

        public static IwPeriodicUVDomain ReadPeriodicUVDomain(this BinaryReader reader)
        {
            var uInterval = reader.ReadPeriodicExtent1d();
            var vInterval = reader.ReadPeriodicExtent1d();

            return new IwPeriodicUVDomain(uInterval, vInterval);
        }
        #endregion
    }
}
