/*
 * Entry points for the binary format, over files, Base64 strings or a caller's writer and reader.
 * Writing makes two passes: a ReferenceCounterWriter assigns indices, type groups and class info,
 * then ObjectsFieldsWriter writes the fields into a memory buffer so the header can carry the body
 * length. Reading checks the version and rebuilds the objects through IwObjectsReader. On failure
 * it moves the stream to the end of the body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Obtevia.Utils;

namespace Teltazo.SolidsSharp.Core
{

    internal static class ObjectsSerializator
    {
        private const int _version = 4;

        public static int CurrentVersion()
        {
            return _version;
        }

        public static bool WriteToFile(IList<IwObject> objects, string filePath, in SerializationOpts? opts = null)
        {
            // The extension is forced to .Brep, replacing any other extension given. Reading
            // applies the same rule, so both resolve to the same file.
            filePath = Path.ChangeExtension(filePath, ".Brep");
            using (var stream = new FileStream(filePath, FileMode.Create))
            using (var writer = new BinaryWriter(stream))
                return WriteBinary(objects, writer, opts);
        }

        public static bool WriteToString(IList<IwObject> objects, out string s, in SerializationOpts? opts = null)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                if (!WriteBinary(objects, writer, opts))
                {
                    s = null;
                    return false;
                }
                s = stream.ConvertToBase64String();                 
                return true;
            }
        }


        public static bool WriteBinary(IList<IwObject> objects, BinaryWriter writer, in SerializationOpts? opts = null)
        {
            if (writer == null)
                return false;
            // Without options, the current format version is used.
            var usedOpts = opts ?? new SerializationOpts(_version);
            using (var refCounter = new ReferenceCounterWriter(usedOpts))
            {
                refCounter.WriteObjects(objects);
                var serializatorData = refCounter.GetSerializatorData();
                // Class info and attributed classes from the counting pass are added before the
                // options go to the fields writer and into the header.
                usedOpts.AddClassInfo(refCounter.ClassTypeToInfo);
                usedOpts.AddAttributedClasses(refCounter.AttributedClasses);
                using (var ms = new MemoryStream())
                {
                    using (var fieldsWriter = new ObjectsFieldsWriter(usedOpts, ms, serializatorData.ReferenceType, refCounter.IdxToCount, refCounter.ObjectToIdx))
                    {
                        fieldsWriter.WriteObjects(refCounter.OrderedObjectsToWrite);
                        // Layout: options, serializator data, the body length as an 8-byte
                        // integer, then the buffered body. ReadBinary reads the parts in this
                        // order.
                        usedOpts.Write(writer);
                        serializatorData.Write(writer);
                        writer.Write(ms.Length);
                        ms.WriteTo(writer.BaseStream);
                        return true;
                    }
                }

            }
        }

        public static bool ReadFromFile(string filePath, out List<IwObject> objects, out SerializationOpts opts)
        {
            filePath = Path.ChangeExtension(filePath, ".Brep");
            using (var stream = new FileStream(filePath, FileMode.Open))
            using (var reader = new BinaryReader(stream))
                return ReadBinary(reader, out objects, out opts);
        }

        public static bool ReadFromString(string str, out List<IwObject> objects)
        {
            using(var stream = StringUtils.ConvertFromBase64String(str))
            using(var reader = new BinaryReader(stream))
            {
                return ReadBinary(reader, out objects, out _);
            }
        }


        public static bool ReadBinary(BinaryReader reader, out List<IwObject> objects, out SerializationOpts opts)
        {
            // The outputs are set before the null check, so callers get a non-null list even on
            // failure.
            objects = new List<IwObject>();
            opts = new SerializationOpts();
            if (reader == null)
                return false;
            opts = SerializationOpts.ReadOpts(reader);
            // Data written by a newer format version is rejected. Older data is read using its
            // stored version.
            if (opts.Version > _version)
                return false; //file too new

            var serializatorData = SerializatorData.ReadData(reader);
            var dataLength = reader.ReadInt64();
            var startPos = reader.BaseStream.Position;

            var readerInfo = new ReaderInfo(opts, serializatorData);

            // leaveStreamOpen is true, so disposing the object reader does not close the caller's
            // stream.
            using (var objReader = new IwObjectsReader(reader.BaseStream, readerInfo, true))
            {
                try
                {
                    if (!objReader.ReadObjects(objects))
                    {
                        // Seeking to the recorded end of the body leaves the stream just past this
                        // block even when reading stopped partway through.
                        reader.BaseStream.Position = startPos + dataLength;
                        return false;
                    }
                }
                catch
                {
                    // Exceptions during object reading become a false result. Exceptions while
                    // reading the options, data or length are not caught here.
                    reader.BaseStream.Position = startPos + dataLength;
                    return false;
                }

                return true;
            }





        }
    }
}
