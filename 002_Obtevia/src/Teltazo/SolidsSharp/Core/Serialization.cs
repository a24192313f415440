using System;
using System.Collections.Generic;
using System.IO;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// The type tag each stored object is written under. The numbers are part of the file
    /// format: never reuse or renumber one. Zero is not used, because a group of one object is
    /// written as the negated tag.
    /// </summary>
    public enum SerializationType : short
    {
        eBrep = 1,
        eRegion = 2,
        eShell = 3,
        eFaceuse = 4,
        eLoopuse = 5,
        eEdgeuse = 6,
        eVertexuse = 7,
        eFace = 8,
        eLoop = 9,
        eEdge = 10,
        eVertex = 11,
        eCFace = 12,
        eCEdge = 13,
        ePolyBrep = 14,
        ePolyRegion = 15,
        ePolyShell = 16,
        ePolyFace = 17,
        ePolyLoop = 18,
        ePolyEdge = 19,
        ePolyVertex = 20,
        eBSplineSurface = 21,
        eNurbsSurface = 22,
        ePlane = 23,
        eCone = 24,
        eCylinder = 25,
        eSphere = 26,
        eTorus = 27,
        eSurfOfRevolution = 28,
        eSurfOfExtrusion = 29,
        eOffsetSurface = 30,
        eBSplineCurve = 31,
        eNurbsCurve = 32,
        eCompositeCurve = 33,
        eLine = 34,
        eCircle = 35,
        eEllipse = 36,
        eParabola = 37,
        eHyperbola = 38,
        eSine = 39,
        eUVCompositeCurve = 40,
        eUVComponentCurve = 41,
        eTaggedAttribute = 42,
        eTaggedPointerAttribute = 43,
        eTaggedIntAttribute = 44,
        eTaggedIntListAttribute = 45,
        eColorAttribute = 46,
        eDebugPolyLine = 47,
        eProfile2d = 48,
        eProfile3d = 49,
    }

    /// <summary>
    /// What the format version of one stored class is.
    /// </summary>
    public readonly struct ClassInfo
    {
        public readonly int Version;

        public ClassInfo(int version)
        {
            Version = version;
        }
    }

    /// <summary>
    /// The options a stream is written with, stored at its head: the file version, what is left
    /// out, the format version of each stored class and which classes carry attribute lists.
    /// </summary>
    public partial struct SerializationOpts
    {
        public int Version;
        public bool SkipNurbs;
        public bool SkipUVTrimCurves;

        /// <summary>
        /// Classes whose objects carry an attribute list; null means every class may.
        /// </summary>
        public HashSet<SerializationType> AttributedClasses;

        /// <summary>
        /// The format version of each class in the stream; a class not listed is written in its
        /// current version.
        /// </summary>
        public Dictionary<SerializationType, ClassInfo> ClassTypeToInfo;

        /// <summary>
        /// The version of the class of the object being read (set per object by the reader).
        /// </summary>
        public int ObjectVersion;

        public SerializationOpts(int version)
        {
            Version = version;
            SkipNurbs = false;
            SkipUVTrimCurves = false;
            AttributedClasses = null;
            ClassTypeToInfo = null;
            ObjectVersion = 0;
        }

        public SerializationOpts(int version, bool skipNurbs, bool skipUVTrimCurves, IEnumerable<SerializationType> attributedClasses = null)
            : this(version)
        {
            SkipNurbs = skipNurbs;
            SkipUVTrimCurves = skipUVTrimCurves;
            AttributedClasses = attributedClasses == null ? null : new HashSet<SerializationType>(attributedClasses);
        }

        /// <summary>
        /// The options of one object: the stream's options with the version of its class.
        /// </summary>
        public SerializationOpts(in SerializationOpts opts, int objectVersion)
        {
            this = opts;
            ObjectVersion = objectVersion;
        }

        public readonly bool CanHaveAttributes(SerializationType type)
        {
            return AttributedClasses == null || AttributedClasses.Contains(type);
        }

        /// <summary>
        /// Adds class versions; the table is copied first, so options the caller still holds
        /// are not changed.
        /// </summary>
        public void AddClassInfo(IReadOnlyDictionary<SerializationType, ClassInfo> classInfo)
        {
            var merged = ClassTypeToInfo == null ? new Dictionary<SerializationType, ClassInfo>() : new Dictionary<SerializationType, ClassInfo>(ClassTypeToInfo);
            foreach (var pair in classInfo)
                merged[pair.Key] = pair.Value;
            ClassTypeToInfo = merged;
        }

        /// <summary>
        /// Restricts attribute lists to the given classes (joined with those already named).
        /// </summary>
        public void AddAttributedClasses(IEnumerable<SerializationType> attributedClasses)
        {
            var merged = AttributedClasses == null ? new HashSet<SerializationType>() : new HashSet<SerializationType>(AttributedClasses);
            merged.UnionWith(attributedClasses);
            AttributedClasses = merged;
        }

        /// <summary>
        /// Layout: version, the two skip flags, the class table (count, then type and version
        /// each), the attributed classes (count, -1 for none given, then the types).
        /// </summary>
        public readonly void Write(BinaryWriter writer)
        {
            writer.Write(Version);
            writer.Write(SkipNurbs);
            writer.Write(SkipUVTrimCurves);
            writer.Write(ClassTypeToInfo?.Count ?? 0);
            if (ClassTypeToInfo != null)
            {
                foreach (var pair in ClassTypeToInfo)
                {
                    writer.Write((short)pair.Key);
                    writer.Write(pair.Value.Version);
                }
            }
            writer.Write(AttributedClasses?.Count ?? -1);
            if (AttributedClasses != null)
            {
                foreach (var type in AttributedClasses)
                    writer.Write((short)type);
            }
        }

        public static SerializationOpts ReadOpts(BinaryReader reader)
        {
            var opts = new SerializationOpts(reader.ReadInt32());
            opts.SkipNurbs = reader.ReadBoolean();
            opts.SkipUVTrimCurves = reader.ReadBoolean();
            int classCount = reader.ReadInt32();
            if (classCount < 0)
                throw new IwException("incorrect class count");
            opts.ClassTypeToInfo = new Dictionary<SerializationType, ClassInfo>(classCount);
            for (int i = 0; i < classCount; i++)
            {
                var type = (SerializationType)reader.ReadInt16();
                opts.ClassTypeToInfo[type] = new ClassInfo(reader.ReadInt32());
            }
            int attributedCount = reader.ReadInt32();
            if (attributedCount >= 0)
            {
                opts.AttributedClasses = new HashSet<SerializationType>();
                for (int i = 0; i < attributedCount; i++)
                    opts.AttributedClasses.Add((SerializationType)reader.ReadInt16());
            }
            return opts;
        }
    }

    /// <summary>
    /// The head of a stream's object block: the width of references and counts, how many objects
    /// the caller handed in (they come first) and how many are stored in all.
    /// </summary>
    public class SerializatorData
    {
        public EReferenceType ReferenceType;
        public int InitialObjectsNum;
        public int TotalObjectsNum;

        public SerializatorData(EReferenceType referenceType, int initialObjectsNum, int totalObjectsNum)
        {
            ReferenceType = referenceType;
            InitialObjectsNum = initialObjectsNum;
            TotalObjectsNum = totalObjectsNum;
        }

        public void Write(BinaryWriter writer)
        {
            writer.Write((byte)ReferenceType);
            writer.Write(InitialObjectsNum);
            writer.Write(TotalObjectsNum);
        }

        public static SerializatorData ReadData(BinaryReader reader)
        {
            var referenceType = (EReferenceType)reader.ReadByte();
            int initial = reader.ReadInt32();
            int total = reader.ReadInt32();
            if (initial < 0 || total < initial)
                throw new IwException("incorrect object counts");
            return new SerializatorData(referenceType, initial, total);
        }
    }

    /// <summary>
    /// Writes objects' fields; each object calls WriteReference and WriteList for the objects it
    /// refers to, and the BinaryWriter methods for its values.
    /// </summary>
    public abstract class IwObjectsWriter : BinaryWriter
    {
        protected IwObjectsWriter(Stream stream) : base(stream)
        {
        }

        public abstract void WriteReference(IwObject iwobject, ERefType refType = ERefType.eOwner);

        public abstract void WriteList(IList<IwObject> listObjects, ERefType refType = ERefType.eOwner);

        internal virtual void WriteObjects(IList<IwObject> iwobjects)
        {
            foreach (var obj in iwobjects)
                WriteReference(obj, ERefType.eOwner);
        }
    }

    /// <summary>
    /// Base64 text for binary streams.
    /// </summary>
    public static class StringUtils
    {
        public static string ConvertToBase64String(this MemoryStream stream)
        {
            return Convert.ToBase64String(stream.GetBuffer(), 0, (int)stream.Length);
        }

        /// <summary>
        /// A readable stream over the bytes the text encodes.
        /// </summary>
        public static MemoryStream ConvertFromBase64String(this string str)
        {
            return new MemoryStream(Convert.FromBase64String(str), false);
        }
    }
}
