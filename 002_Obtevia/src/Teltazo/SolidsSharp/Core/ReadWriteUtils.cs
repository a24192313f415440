using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Teltazo.SolidsSharp.Core
{
    public static class ReadWriteUtils
    {
        /// <summary>
        /// Writes <paramref name="obj"/> to <paramref name="filePath"/>.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="filePath"></param>
        /// <param name="opts">optional parameter use only if you know what you do!</param>
        /// <returns></returns>
        public static bool WriteToFile(this IwObject obj, string filePath, in SerializationOpts? opts = null)
        {
            // A single object is wrapped in a one-element list; it becomes the only top-level
            // object on load.
            return ObjectsSerializator.WriteToFile(new List<IwObject> { obj }, filePath, opts);
        }

        /// <summary>
        /// Writes <paramref name="obj"/> to <paramref name="writer"/>.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="writer">BinaryWriter.</param>
        /// <param name="opts">optional parameter use only if you know what you do!</param>
        public static bool WriteBinary(this IwObject obj, BinaryWriter writer, in SerializationOpts? opts = null)
        {
            return ObjectsSerializator.WriteBinary(new List<IwObject> { obj }, writer, opts);
        }

        /// <summary>
        /// Encode <paramref name="obj"/> in string.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="str">Encoded string.</param>
        /// <param name="opts">optional parameter use only if you know what you do!</param>
        /// <returns></returns>
        public static bool WriteToString(this IwObject obj, out string str, in SerializationOpts? opts = null)
        {
            return ObjectsSerializator.WriteToString(new List<IwObject> { obj }, out str, opts);

        }
        /// <summary>
        /// Writes <paramref name="iwObjects"/> to <paramref name="filePath"/>.
        /// </summary>
        /// <param name="iwObjects"></param>
        /// <param name="filePath"></param>
        /// <param name="opts">optional parameter use only if you know what you do!</param>
        /// <returns></returns>
        public static bool WriteToFile(this IList<IwObject> iwObjects, string filePath, in SerializationOpts? opts = null)
        {
            return ObjectsSerializator.WriteToFile(iwObjects, filePath, opts);
        }

        /// <summary>
        /// Writes <paramref name="iwObjects"/> to <paramref name="writer"/>.
        /// </summary>
        /// <param name="iwObjects"></param>
        /// <param name="writer">BinaryWriter.</param>
        /// <param name="opts">optional parameter use only if you know what you do!</param>
        public static bool WriteBinary(this IList<IwObject> iwObjects, BinaryWriter writer, in SerializationOpts? opts = null)
        {
            return ObjectsSerializator.WriteBinary(iwObjects, writer, opts);
        }

        /// <summary>
        /// Encode <paramref name="iwObjects"/> in string.
        /// </summary>
        /// <param name="iwObjects"></param>
        /// <param name="str">Encoded string.</param>
        /// <param name="opts">optional parameter use only if you know what you do!</param>
        /// <returns></returns>
        public static bool WriteToString(this IList<IwObject> iwObjects, out string str, in SerializationOpts? opts = null)
        {
            return ObjectsSerializator.WriteToString(iwObjects, out str, opts);
        }

        /// <summary>
        /// Read from <paramref name="filePath"/> to <paramref name="iwObjects"/>.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="iwObjects"></param>
        /// <returns></returns>
        public static bool ReadFromFile(string filePath, out List<IwObject> iwObjects)
        {
            return ObjectsSerializator.ReadFromFile(filePath, out iwObjects, out _);
        }

        /// <summary>
        /// Read from <paramref name="filePath"/> to <paramref name="iwObjects"/>. Additionaly returns serialization options used while creating file.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="iwObjects"></param>
        /// <param name="opts">Serizalization options used while serializing.</param>
        /// <returns></returns>
        public static bool ReadFromFile(string filePath, out List<IwObject> iwObjects, out SerializationOpts opts)
        {
            return ObjectsSerializator.ReadFromFile(filePath, out iwObjects, out opts);
        }

        /// <summary>
        /// Read from <paramref name="reader"/> to <paramref name="iwObjects"/>.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="iwObjects"></param>
        /// <returns></returns>
        public static bool ReadBinary(BinaryReader reader, out List<IwObject> iwObjects)
        {
            return ObjectsSerializator.ReadBinary(reader, out iwObjects, out _);
        }

        public static bool ReadFromString(string str, out List<IwObject> iwObjects)
        {
            return ObjectsSerializator.ReadFromString(str, out iwObjects);
        }


        /// <summary>
        /// Read from <paramref name="filePath"/>. Returns resulting obj if can be casted to <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static T ReadFromFile<T>(string filePath) where T : IwObject
        {
            if (!ObjectsSerializator.ReadFromFile(filePath, out var objs, out var opts))
                return default;
            // Returns null unless exactly one top-level object was read and it is a T.
            return objs.ConvertTo<T>();
        }

        /// <summary>
        /// Read from <paramref name="reader"/>. Returns resulting obj if can be casted to <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static T ReadBinary<T>(BinaryReader reader) where T : IwObject
        {
            if (!ObjectsSerializator.ReadBinary(reader, out var objs, out var opts))
                return default;

            return objs.ConvertTo<T>();
        }

        public static T ReadFromString<T>(string str) where T : IwObject
        {
            if (!ObjectsSerializator.ReadFromString(str, out var objs))
                return default;

            return objs.ConvertTo<T>();
        }

        /// <summary>
        /// Read from <paramref name="filePath"/>. Returns resulting objects if all can be casted to <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filePath"></param>
        /// <param name="iwObjects"></param>
        /// <returns></returns>
        public static bool ReadFromFile<T>(string filePath, out List<T> iwObjects) where T : IwObject
        {
            iwObjects = null;
            if (!ObjectsSerializator.ReadFromFile(filePath, out var objs, out var opts))
                return false;
            // Returns false if any object is not a T, while the list, holding nulls for those, is
            // still output.
            return objs.ConvertTo(out iwObjects);
        }

        /// <summary>
        /// Read from <paramref name="reader"/>. Returns resulting objects if all can be casted to <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader"></param>
        /// <param name="iwObjects"></param>
        /// <returns></returns>
        public static bool ReadBinary<T>(BinaryReader reader, out List<T> iwObjects) where T : IwObject
        {
            iwObjects = null;
            if (!ObjectsSerializator.ReadBinary(reader, out var objs, out var opts))
                return false;

            return objs.ConvertTo(out iwObjects);
        }

        /// <summary>
        /// The T here only affects the cast check; the output list keeps the IwObject type.
        /// </summary>
        public static bool ReadFromString<T>(string str, out List<IwObject> iwObjects) where T : IwObject
        {
            iwObjects = null;

            if (!ObjectsSerializator.ReadFromString(str, out var objs))
                return false;

            iwObjects = objs;
            return objs.ConvertTo(out List<T> _);
        }

        public static int CurrentVersion()
        {
            return ObjectsSerializator.CurrentVersion();
        }

        /// <summary>
        /// Resaves file in current version.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool ResaveInCurrentVersions(string fileName)
        {
            if (!ReadFromFile(fileName, out var objs, out var opts))
                return false;
            // Keeps the skip flags and attributed classes of the old file but replaces its version
            // with the current one.
            var newOpts = new SerializationOpts(CurrentVersion(), opts.SkipNurbs, opts.SkipUVTrimCurves, opts.AttributedClasses);
            return ReadWriteUtils.WriteToFile(objs, fileName, newOpts);

        }

        /// <summary>
        /// Null for zero or several objects, even when the first one is a T.
        /// </summary>
        private static T ConvertTo<T>(this List<IwObject> objects) where T : IwObject
        {
            if (objects.Count != 1)
                return null;
            return objects[0] as T;
        }

        private static bool ConvertTo<T>(this List<IwObject> objects, out List<T> convertedObj) where T : IwObject
        {
            convertedObj = objects.Select(obj => obj as T).ToList();

            return convertedObj.All(obj => obj != null);
        }

        /// <summary>
        /// Rewrites all .Brep files in directory in current versions.
        /// </summary>
        /// <param name="dirName"></param>
        public static void RewriteAllBrepsWithCurrentVersion(string dirName)
        {
            var files = Directory.EnumerateFiles(dirName);
            foreach (var file in files)
            {
                RewriteFileWithCurrentVesion(file);
            }
            var dirs = Directory.EnumerateDirectories(dirName);
            foreach (var dir in dirs)
            {
                RewriteAllBrepsWithCurrentVersion(dir);
            }
        }

        /// <summary>
        /// Rewrites single Brep in current versions.
        /// </summary>
        /// <param name="fileName"></param>
        public static void RewriteFileWithCurrentVesion(string fileName)
        {
            // The comparison is case-sensitive, so files named with another case are skipped.
            if (Path.GetExtension(fileName) != ".Brep")
                return;

            if (!ReadFromFile(fileName, out List<IwObject> objects))
                throw new IwException("cannot read file");

            // Writes with default options, so skip flags of the old file are not kept, unlike
            // ResaveInCurrentVersions.
            if (!WriteToFile(objects, fileName))
                throw new IwException("cannot read file");



        }

    }
}
