/*
 * Writes the field section of the binary format. For each object in an ordered list, it writes a
 * group header when a new run of same-type objects starts, then lets the object write its own
 * fields, which call back into WriteReference and WriteList. Both dictionaries come from an
 * earlier counting pass and must cover every object that is written or referenced as an owner.
 * Indices and counts share one width, chosen by the reference type, and the matching reader
 * decodes them the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Teltazo.SolidsSharp.Core
{

    internal class ObjectsFieldsWriter : IwObjectsWriter
    {
        /// <summary>
        /// The key is the index of the first object of each same-type run and the value is the run
        /// length. Indices absent here continue the current run.
        /// </summary>
        private readonly Dictionary<int, int> _idxToCount;
        /// <summary>
        /// Maps each object to its position in the written order. The reader rebuilds the same
        /// positions, so these numbers are what references point at.
        /// </summary>
        private readonly Dictionary<IwObject, int> _objectToIdx;


        private readonly SerializationOpts _opts;
        private readonly EReferenceType _referenceType;
        

        public override void WriteReference(IwObject iwobject, ERefType refType = ERefType.eOwner)
        {
            if (iwobject == null)
            {
                WriteIdx(null);
                return;
            }
            if (_objectToIdx.TryGetValue(iwobject, out var idx))
            {
                WriteIdx(idx);
                return;
            }
            // A soft reference to an object that has no index is written as the null sentinel
            // instead of failing. Owner and other reference kinds throw.
            if (refType == ERefType.eSoft)
            {
                WriteIdx(null);
                return;
            }
            throw new IwException("cannot find index of element in list");
        }

        public override void WriteList(IList<IwObject> listObjects, ERefType refType = ERefType.eOwner)
        {

            WriteCount(listObjects.Count);
            if (listObjects.Count == 0)
                return;

            // Non-owner lists write one index per element, each going through the same null and
            // soft-reference rules as a single reference.
            if(refType != ERefType.eOwner)
            {
                foreach (var iwObj in listObjects)
                    WriteReference(iwObj, refType);
            }
            else
            {
                //owner lists store only the index of their first object
                if (!_objectToIdx.TryGetValue(listObjects[0], out var idx))
                    throw new IwException("cannot find index of element in list");

                // The reader fills indices idx through idx+count-1 from this one value, so an
                // owned list's objects must hold consecutive indices in list order.
                WriteIdx(idx);
            }

            
        }

        internal ObjectsFieldsWriter(in SerializationOpts opts, Stream stream, EReferenceType referenceType, Dictionary<int, int> idxToCount, Dictionary<IwObject, int> objectToIdx)
            : base(stream)
        {
            _opts = opts;
            _referenceType = referenceType;
            _idxToCount = idxToCount;
            _objectToIdx = objectToIdx;
        }

        internal override void WriteObjects(IList<IwObject> iwobjects)
        {
            
            foreach (var v in iwobjects)
            {
                WriteTypeAndCount(v);
                v.WriteFields(this, _opts);
            }
        }

       

        private void WriteTypeAndCount(IwObject objToWrite)
        {
            
            if(!_objectToIdx.TryGetValue(objToWrite, out var idx))
                throw new IwException("cannot get object index");

            var type = (short)objToWrite.ObjectType();

            // Objects without an entry are later members of a run whose header was already
            // written, so only their fields follow.
            if (!_idxToCount.TryGetValue(idx, out var count))
                return;

            // A single-object run is marked by a negative type with no count: type 7 alone is
            // written as -7. A run of three type-5 objects writes 5, then count 3.
            if (count == 1)
            {
                type *= -1;
                Write(type);
                return;
            }

            Write(type);
            WriteCount(count);

        }

        /// <summary>
        /// Null is encoded as the largest value of the chosen width (255, 65535 or int.MaxValue),
        /// so real indices must stay below it or they read back as no reference.
        /// </summary>
        private void WriteIdx(int? idx)
        {
            switch (_referenceType)
            {
                case EReferenceType.eByte:
                    {
                        if (!idx.HasValue)
                            Write(byte.MaxValue);
                        else
                            Write((byte)idx.Value);

                        break;
                    }
                case EReferenceType.eUShort:
                    {
                        if (!idx.HasValue)
                            Write(ushort.MaxValue);
                        else
                            Write((ushort)idx.Value);

                        break;
                    }
                case EReferenceType.eInt:
                    {
                        if (!idx.HasValue)
                            Write(int.MaxValue);
                        else
                            Write(idx.Value);

                        break;
                    }
                default:
                    throw new IwException("Incorrect reference type");
            }
        }

        /// <summary>
        /// Counts use the same width as indices but reserve no sentinel value.
        /// </summary>
        private void WriteCount(int count)
        {
            switch (_referenceType)
            {
                case EReferenceType.eByte:
                    {
                        Write((byte)count);
                        break;
                    }
                case EReferenceType.eUShort:
                    {
                        Write((ushort)count);
                        break;
                    }
                case EReferenceType.eInt:
                    {
                        Write(count);
                        break;
                    }
                default:
                    throw new IwException("Incorrect reference type");

            }
        }
    }
}
