/*
 * Reads back the field section written by ObjectsFieldsWriter. ReadObjects decodes each object in
 * stream order through SerializationObjectsCreator, which calls ReadReference and ReadList as the
 * object reads its fields. References to objects already read are filled at once. Forward
 * references and all owner lists are queued and resolved by ProcessReferences after all objects
 * exist, which then lets each object finish through OnInitReferences. An object's position in
 * _createdObjects is the index used in the stream, and three pooled lists hold the working state
 * until Dispose returns them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Obtevia;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Carries the header read before the field section: the options with per-class versions, and
    /// the serializator data giving object counts and the reference width.
    /// </summary>
    internal readonly struct ReaderInfo
    {
        internal readonly SerializationOpts Opts;
        internal readonly SerializatorData SerializatorData;

        internal ReaderInfo(in SerializationOpts opts, SerializatorData serializatorData)
        {
            this.Opts = opts;
            this.SerializatorData = serializatorData;
        }
    }

    public class IwObjectsReader : BinaryReader
    {
        readonly ReaderInfo _readerInfo;
        private readonly CollectionPool<IwObject, List<IwObject>>.Checkout _createdObjectCheckout;
        /// <summary>
        /// Objects in creation order. A position in this list is the index the writer assigned, so
        /// references are resolved by indexing into it.
        /// </summary>
        private readonly List<IwObject> _createdObjects;
        /// <summary>
        /// Number of objects started so far; it becomes 1 with the first object. ReadObjects
        /// compares it with InitialObjectsNum to pick the top-level objects.
        /// </summary>
        private int _objIdx;
        private readonly CollectionPool<(int idx, IwObject owner, Action<IwObject, IwObject> fillRef), List<(int idx, IwObject owner, Action<IwObject, IwObject> fillRef)>>.Checkout _referencesToWriteCheckout;
        /// <summary>
        /// Forward references whose target had not been read yet, kept with the owner and callback
        /// until ProcessReferences.
        /// </summary>
        private readonly List<(int idx, IwObject owner, Action<IwObject, IwObject> fillRef)> _referencesToWrite;
        private readonly CollectionPool<(int count, int idx, IwObject owner, Action<IwObject, IwObject> fillRef), List<(int count, int idx, IwObject owner, Action<IwObject, IwObject> fillRef)>>.Checkout _listsToWriteCheckout;
        private readonly List<(int count, int idx, IwObject owner, Action<IwObject, IwObject> fillRef)> _listsToWrite;
        private SerializationType _curType;
        /// <summary>
        /// Objects still to read under the last group header. Zero means the next object starts
        /// with a new header.
        /// </summary>
        private int _remainingInCurGroup;




        public void ReadReference(IwObject forObj, Action<IwObject, IwObject> fillRef = null)
        {
            var numIdx = ReadIdx();

            // The null sentinel leaves the field untouched: fillRef is not called.
            if (numIdx == null)
                return;

            // Only the eInt width can yield a negative value here.
            if (numIdx < 0)
                throw new IwException("incorrect idx number");

            var idx = numIdx.Value;

            if (idx < _createdObjects.Count)
            {
                var refToObj = _createdObjects[idx];
                fillRef?.Invoke(forObj, refToObj);
                return;
            }
            // The target has not been read yet, so this is a forward reference, resolved once all
            // objects exist.
            _referencesToWrite.Add((idx, forObj, fillRef));



        }

        public void ReadList(IwObject forObj, Action<IwObject, IwObject> fillToList, ERefType refType = ERefType.eOwner)
        {
            var count = ReadCount();

            if (count == 0)
                return;

            if (refType != ERefType.eOwner)
            {
                for (int i = 0; i < count; i++)
                    ReadReference(forObj, fillToList);
            }
            else
            {
                //owner lists store only the index of their first object
                var numIdx = ReadIdx();
                if (numIdx == null || numIdx < 0)
                    throw new IwException("incorrect idx number");
                var idx = numIdx.Value;

                // Owner lists are always deferred, even when their objects already exist, and are
                // later filled from indices idx to idx+count-1.
                _listsToWrite.Add((count, idx, forObj, fillToList));

            }
        }

        internal IwObjectsReader(Stream stream, ReaderInfo readerInfo, bool leaveStreamOpen) : base(stream, Encoding.UTF8, leaveStreamOpen)
        {
            _readerInfo = readerInfo;
            const int initialCapacity = 128;
            _createdObjectCheckout = ObjectPool.CheckoutList(initialCapacity, out _createdObjects);
            _referencesToWriteCheckout = ObjectPool.CheckoutList(initialCapacity, out _referencesToWrite);
            _listsToWriteCheckout = ObjectPool.CheckoutList(initialCapacity, out _listsToWrite);
        }

        /// <summary>
        /// Returns the pooled lists after the base reader is disposed, so the lists must not be
        /// touched once the reader is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if(disposing)
            {
                _createdObjectCheckout.Dispose();
                _referencesToWriteCheckout.Dispose();
                _listsToWriteCheckout.Dispose();
            }
        }

        internal bool ReadObjects(IList<IwObject> objects)
        {
            for (int i = 0; i < _readerInfo.SerializatorData.TotalObjectsNum; ++i)
            {
                var read = ReadObject(_readerInfo.Opts);
                if (read == null)
                    return false;
                // _objIdx is already incremented, so the first InitialObjectsNum objects read are
                // the ones returned to the caller. The rest are reachable only through references.
                if (_objIdx <= _readerInfo.SerializatorData.InitialObjectsNum)
                    objects.Add(read);
            }

            return ProcessReferences();

        }

        private bool ProcessReferences()
        {
            foreach (var plr in _referencesToWrite)
            {
                var idx = plr.idx;
                var owner = plr.owner;
                var fillRef = plr.fillRef;
                // An index past the objects actually read fails the whole read rather than leaving
                // a reference unset.
                if(idx >= _createdObjects.Count)
                    return false;
                var refObj = _createdObjects[idx];


                fillRef?.Invoke(owner, refObj);

            }

            foreach (var plc in _listsToWrite)
            {
                var count = plc.count;
                var idx = plc.idx;
                var owner = plc.owner;
                var fillToList = plc.fillRef;
                // For example, count 3 at idx 10 adds objects 10, 11 and 12, in that order.
                for (int i = idx; i < idx + count; i++)
                {
                    if (i >= _createdObjects.Count)
                        return false;
                    var refObj = _createdObjects[i];
                    fillToList.Invoke(owner, refObj);
                }
            }

            // Runs only after all references and lists are filled, in creation order. The first
            // object that returns false fails the read.
            foreach (var iwObj in _createdObjects)
            {
                if (!iwObj.OnInitReferences())
                {
                    return false;
                }
            }


            return true;
        }

        private IwObject ReadObject(in SerializationOpts opts)
        {
            ++_objIdx;
            // Header decoding mirrors the writer. A header of -7 sets one remaining object of type
            // 7. A header of 5 followed by count 3 sets three, and the next two calls skip the
            // header.
            if (_remainingInCurGroup == 0)
            {
                //read head
                var typeNum = ReadInt16();
                if (typeNum < 0)
                {
                    //only one in group
                    _remainingInCurGroup = 1;
                    typeNum *= -1;
                }
                else
                {
                    //it is not single, there will be count field
                    _remainingInCurGroup = ReadCount();
                }

                _curType = (SerializationType)typeNum;
            }
            // The object is counted against its group whether or not it is created successfully.
            --_remainingInCurGroup;

            try
            {

                // A type with no class info in the options cannot be read, and the null result
                // ends ReadObjects with false.
                if(!_readerInfo.Opts.ClassTypeToInfo.TryGetValue(_curType, out var classInfo))
                {
                    return null;
                }
                // Each object is read with its own class version from the file's options, not the
                // overall format version.
                var objOpts = new SerializationOpts(opts, classInfo.Version);

                var type = SerializationObjectsCreator.ReadObject(_curType, this, objOpts);
                if (type == null)
                    return null;
                _createdObjects.Add(type);
                return type;

            }
            catch (IwException)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps the maximum value of the width back to null, mirroring the writer. Other values are
        /// returned as read.
        /// </summary>
        private int? ReadIdx()
        {
            switch (_readerInfo.SerializatorData.ReferenceType)
            {
                case EReferenceType.eByte:
                    {
                        var val = ReadByte();

                        if (val == byte.MaxValue)
                            return null;
                        return val;
                    }
                case EReferenceType.eUShort:
                    {
                        var val = ReadUInt16();

                        if (val == ushort.MaxValue)
                            return null;
                        return val;
                    }
                case EReferenceType.eInt:
                    {
                        var val = ReadInt32();
                        if (val == int.MaxValue)
                            return null;
                        return val;
                    }
                default:
                    throw new IwException("Incorrect reference type");

            }
        }

        private int ReadCount()
        {
            switch (_readerInfo.SerializatorData.ReferenceType)
            {
                case EReferenceType.eByte: return ReadByte();
                case EReferenceType.eUShort: return ReadUInt16();
                case EReferenceType.eInt: return ReadInt32();
                default:
                    throw new IwException("Incorrect reference type");
            }
        }

    }
}
