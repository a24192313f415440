using System.Collections.Generic;
using System.IO;

namespace Teltazo.SolidsSharp.Core
{
    public partial struct SerializationOpts
    {
        public readonly int ObjVersion(SerializationType type)
        {
            if (ClassTypeToInfo != null && ClassTypeToInfo.TryGetValue(type, out var info))
                return info.Version;
            return SerializationObjectsCreator.Version(type);
        }
    }

    /// <summary>
    /// The first pass of writing: walks the objects' fields without storing them, gives every
    /// object that must be stored its index (the caller's objects first, then what they own, in
    /// the order found, an owner list's objects side by side), and records the groups of same-type
    /// objects, the class versions and the classes that carry attributes.
    /// </summary>
    internal sealed class ReferenceCounterWriter : IwObjectsWriter
    {
        private readonly SerializationOpts _opts;
        private IwObject _current;
        private int _initialObjectsNum;

        internal List<IwObject> OrderedObjectsToWrite { get; } = new List<IwObject>();
        internal Dictionary<IwObject, int> ObjectToIdx { get; } = new Dictionary<IwObject, int>(ReferenceEqualityComparer.Instance);
        internal Dictionary<int, int> IdxToCount { get; } = new Dictionary<int, int>();
        internal Dictionary<SerializationType, ClassInfo> ClassTypeToInfo { get; } = new Dictionary<SerializationType, ClassInfo>();
        internal HashSet<SerializationType> AttributedClasses { get; } = new HashSet<SerializationType>();

        internal ReferenceCounterWriter(in SerializationOpts opts) : base(Stream.Null)
        {
            _opts = opts;
        }

        public override void WriteReference(IwObject iwobject, ERefType refType = ERefType.eOwner)
        {
            // Soft references are stored only when the object is stored anyway.
            if (iwobject == null || refType == ERefType.eSoft)
                return;
            Add(iwobject);
        }

        public override void WriteList(IList<IwObject> listObjects, ERefType refType = ERefType.eOwner)
        {
            if (listObjects.Count == 0 || refType == ERefType.eSoft)
                return;
            if (refType == ERefType.eHard && _current != null)
                AttributedClasses.Add(_current.ObjectType());
            if (refType != ERefType.eOwner)
            {
                foreach (var obj in listObjects)
                    WriteReference(obj, refType);
                return;
            }
            // An owner list is stored as its first index and its count, so its objects must take
            // consecutive indices.
            int first = OrderedObjectsToWrite.Count;
            if (ObjectToIdx.TryGetValue(listObjects[0], out var existing))
                first = existing;
            for (int i = 0; i < listObjects.Count; i++)
            {
                var obj = listObjects[i];
                if (obj == null)
                    throw new IwException("owner list holds a null object");
                if (ObjectToIdx.TryGetValue(obj, out var idx))
                {
                    if (idx != first + i)
                        throw new IwException("owned objects are not in consecutive order");
                    continue;
                }
                if (OrderedObjectsToWrite.Count != first + i)
                    throw new IwException("owned objects are not in consecutive order");
                Add(obj);
            }
        }

        internal override void WriteObjects(IList<IwObject> iwobjects)
        {
            foreach (var obj in iwobjects)
            {
                if (obj == null)
                    throw new IwException("cannot write a null object");
                Add(obj);
            }
            _initialObjectsNum = OrderedObjectsToWrite.Count;

            // The list grows while it is walked: each object adds what it refers to.
            for (int i = 0; i < OrderedObjectsToWrite.Count; i++)
            {
                _current = OrderedObjectsToWrite[i];
                var type = _current.ObjectType();
                if (!ClassTypeToInfo.ContainsKey(type))
                    ClassTypeToInfo[type] = new ClassInfo(_opts.ObjVersion(type));
                _current.WriteFields(this, _opts);
            }
            _current = null;

            // Runs of objects of one type share a header.
            int start = 0;
            while (start < OrderedObjectsToWrite.Count)
            {
                var type = OrderedObjectsToWrite[start].ObjectType();
                int end = start + 1;
                while (end < OrderedObjectsToWrite.Count && OrderedObjectsToWrite[end].ObjectType() == type)
                    end++;
                IdxToCount[start] = end - start;
                start = end;
            }
        }

        private void Add(IwObject obj)
        {
            if (ObjectToIdx.ContainsKey(obj))
                return;
            ObjectToIdx[obj] = OrderedObjectsToWrite.Count;
            OrderedObjectsToWrite.Add(obj);
        }

        /// <summary>
        /// The narrowest reference width whose maximum value (the null marker) no index or count
        /// reaches.
        /// </summary>
        internal SerializatorData GetSerializatorData()
        {
            int total = OrderedObjectsToWrite.Count;
            var referenceType = total < byte.MaxValue ? EReferenceType.eByte
                : total < ushort.MaxValue ? EReferenceType.eUShort
                : EReferenceType.eInt;
            return new SerializatorData(referenceType, _initialObjectsNum, total);
        }
    }
}
