/*
 * Stores each distinct byte array once, under a file name built from a content hash and a running
 * number, and returns that name, so equal data always maps to the same file. Initialize fills
 * _entries from the files already in the directory, through the file system for a DiskDataProvider
 * and through the provider's listing otherwise. It should run before Save, because with an empty
 * index Save starts numbering at 1 again. Save hashes the data, byte-compares it with every entry
 * that shares the hash, and either returns the match or adds a new entry and stages its file for
 * writing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Obtevia
{
    public class ImmutableByteArrayStorage
    {
        /// <summary>
        /// Identifies a stored array by its hash and by its number among the arrays that share that
        /// hash; Save hands out numbers from 1 upward.
        /// </summary>
        public struct PathInfo
        {
            public readonly UInt32 Hash;
            public readonly int Number;

            public PathInfo(UInt32 hash, int number)
            {
                Hash = hash;
                Number = number;
            }

            /// <summary>
            /// Parses names of the form '&lt;hex hash&gt;_&lt;decimal number&gt;'; for example,
            /// '1A2B_3' gives Hash 0x1A2B and Number 3. Any other shape, including a second
            /// underscore, throws ArgumentException.
            /// </summary>
            public PathInfo(string fileNameWithoutExtension)
            {
                var split = fileNameWithoutExtension.Split('_');
                if (split.Length != 2 ||
                    !UInt32.TryParse(split[0], NumberStyles.HexNumber, null, out var hash) ||
                    !int.TryParse(split[1], out var number)) {
                    throw new ArgumentException("PathInfo constructor : " + fileNameWithoutExtension);
                }

                Hash = hash;
                Number = number;
            }

            /// <summary>
            /// Writes the hash as uppercase hex without padding, which the parsing constructor
            /// reads back to the same values.
            /// </summary>
            public string FileNameWithoutExtension => $@"{Hash:X}_{Number}";

            /// <summary>
            /// The hash is written only when Number is positive, so ReadFrom must read Number first
            /// to know whether four more bytes follow.
            /// </summary>
            public void WriteTo(BinaryWriter writer)
            {
                writer.Write(Number);
                if (Number > 0)
                {
                    writer.Write(Hash);
                }
            }

            public static PathInfo ReadFrom(BinaryReader reader)
            {
                var number = reader.ReadInt32();
                var hash = number > 0 ? reader.ReadUInt32() : (UInt32)0;
                return new PathInfo(hash, number);
            }
        }

        private readonly string _path;
        private readonly string _extension;
        private readonly IDataStorage _storage;
        private readonly IDataProvider _dataProvider;
        private readonly string _dir;

        /// <summary>
        /// Maps each hash to every known entry with that hash; more than one entry means different
        /// arrays share the hash.
        /// </summary>
        private Dictionary<UInt32, List<Entry>> _entries;

        public ImmutableByteArrayStorage(IDataStorage storage, IDataProvider dataProvider, string dir, string extension, bool usePathToDataCache = true)
        {
            // _path is the full directory used by the disk branch of Initialize, while _dir stays
            // relative for the provider and for staged writes.
            _path = storage.GetFullPath(dir, usePathToDataCache);
            _extension = extension;
            _storage = storage;
            _dataProvider = dataProvider;
            _dir = dir;
            _entries = new Dictionary<uint, List<Entry>>();
        }

        public async Task Initialize() {
            if (_dataProvider is DiskDataProvider diskProvider) {
                await Initialize(diskProvider);
            } else {
                await Initialize(_dataProvider);
            }
        }
        /// <summary>
        /// Returns with an empty index when the directory is missing; every file in it needs a name
        /// that PathInfo can parse, or its constructor throws.
        /// </summary>
        private async Task Initialize(DiskDataProvider _) {
            if (!Directory.Exists(_path)) return;
            var files = Directory.GetFiles(_path);
            foreach (var file in files) {
                var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file);
                PathInfo info = new PathInfo(fileNameWithoutExtension);
                if (!_entries.TryGetValue(info.Hash, out var entries4Hash)) {
                    _entries[info.Hash] = entries4Hash = new List<Entry>();
                }
                // The entry gets its bytes from a generator that reads the file, not from a read
                // done here.
                entries4Hash.Add(new Entry() { Bytes = AsyncValues.CreateFromGenerator(async () => { return File.ReadAllBytes(file); }), PathInfo = info });
            }
        }

        private async Task Initialize(IDataProvider dataProvider) {
            // Indexes files the same way as the disk branch, but the names come from the
            // provider's listing and the bytes from a stream opened on the relative path.
            foreach (var file in await dataProvider.ListFiles(_dir)) {
                var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file);
                PathInfo info = new PathInfo(fileNameWithoutExtension);
                if (!_entries.TryGetValue(info.Hash, out var entries4Hash)) {
                    _entries[info.Hash] = entries4Hash = new List<Entry>();
                }
                var dataPath = QPath.Combine(_dir, Path.GetFileName(file));
                entries4Hash.Add(new Entry() { Bytes = AsyncValues.CreateFromGenerator(async () => {
                    using (var stream = await dataProvider.GetData(dataPath)) {
                        return await StreamConverter.ToByteArray(stream);
                    }
                }), PathInfo = info });
            }
        }

        /// <summary>
        /// Example: if entries 1 and 2 share the hash and neither matches, the data gets number 3
        /// and is staged as '&lt;hex hash&gt;_3' plus the extension.
        /// </summary>
        public async Task<PathInfo> Save(byte[] data) {
            var hashCode = GetHashCode(data);
            int highestEntryNumber = 0;
            List<Entry> entries4Hash;
            if (_entries.TryGetValue(hashCode, out entries4Hash)) {
                foreach (var entry in entries4Hash) {
                    // Equal bytes mean the data is already stored, so its existing PathInfo is
                    // returned and nothing is staged.
                    if (AreEqual(await entry.Bytes.Get(), data)) {
                        return entry.PathInfo;
                    }
                    if (highestEntryNumber < entry.PathInfo.Number) {
                        highestEntryNumber = entry.PathInfo.Number;
                    }
                }
            }
            else {
                _entries[hashCode] = entries4Hash = new List<Entry>();
            }
            var pathInfo = new PathInfo(hashCode, highestEntryNumber + 1);
            // Despite its name, this value already ends with the extension.
            var fileNameWithoutExtension = pathInfo.FileNameWithoutExtension + _extension;
            var newEntry = new Entry() { Bytes = AsyncValues.CreateConstant(data), PathInfo = pathInfo };
            entries4Hash.Add(newEntry);
            _storage.StageDataForWrite(Path.Combine(_dir, fileNameWithoutExtension), data);
            return newEntry.PathInfo;
        }

        sealed private class Entry {
            public IAsyncValue<byte[]> Bytes { get; set; }
            public PathInfo PathInfo { get; set; }
        }

        /// <summary>
        /// Returns true for the same reference, including two nulls, and false when only one is
        /// null or the lengths differ. It compares 8 bytes at a time and then the tail by 4, 2 and
        /// 1 bytes; a length of 15 takes one long, one int, one short and one byte.
        /// </summary>
        public static unsafe bool AreEqual(byte[] x, byte[] y) {
            if (x == y) {
                return true;
            }
            if (x == null || y == null || x.Length != y.Length) {
                return false;
            }
            fixed (byte* xptr = x) {
                fixed (byte* yptr = y) {
                    long* xlptr = (long*)xptr;
                    long* ylptr = (long*)yptr;
                    var length = x.Length;

                    for (int i = 0; i < length / 8; ++i) {
                        if (*xlptr++ != *ylptr++) {
                            return false;
                        }
                    }

                    byte* xBytePtr = (byte*)xlptr;
                    byte* yBytePtr = (byte*)ylptr;

                    if ((length & 4) != 0) {
                        int* xIntPtr = (int*)xBytePtr;
                        int* yIntPtr = (int*)yBytePtr;
                        if (*xIntPtr != *yIntPtr) {
                            return false;
                        }
                        xBytePtr += 4;
                        yBytePtr += 4;
                    }

                    if ((length & 2) != 0) {
                        short* xShortPtr = (short*)xBytePtr;
                        short* yShortPtr = (short*)yBytePtr;
                        if (*xShortPtr != *yShortPtr) {
                            return false;
                        }
                        xBytePtr += 2;
                        yBytePtr += 2;
                    }

                    if ((length & 1) != 0) {
                        byte* xBytePtrEnd = xBytePtr + (length & 1);
                        while (xBytePtr != xBytePtrEnd) {
                            if (*xBytePtr++ != *yBytePtr++) {
                                return false;
                            }
                        }
                    }

                    return true;
                }
            }
        }

        // FNV hash.
        public static uint GetHashCode(byte[] obj) {
            // Each byte is folded in by XOR and then multiply, and the closing shift-add and
            // shift-xor steps spread the bits further; an empty array gets only those closing
            // steps, applied to the start value.
            uint hash = (uint)2166136261;
            for(int i = 0; i < obj.Length; ++i) {
                hash = (hash ^ obj[i]) * 16777619;
            }
            hash += (hash << 13);
            hash ^= (hash >> 7);
            hash += (hash << 3);
            hash ^= (hash >> 17);
            hash += (hash << 5);
            return hash;
        }
    }
}
